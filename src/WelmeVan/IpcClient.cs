using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace WelmeVan
{
    class IpcClient
    {
        IpcStatus _ipcStatus;
        IpcClientChannel _clientChannel;

        public IpcClient(string portName, string objUri)
        {
            // A name of its own, so that another client's channel, not yet unregistered by its
            // finalizer, doesn't stop this one registering; binary messages, as by default.
            _clientChannel = new IpcClientChannel(Guid.NewGuid().ToString(), new BinaryClientFormatterSinkProvider());
            ChannelServices.RegisterChannel(_clientChannel, (object)_clientChannel is ISecurableChannel);

            string s = string.Format("ipc://{0}/{1}", portName, objUri);
            _ipcStatus = Activator.GetObject(typeof(IpcStatus), s) as IpcStatus;
        }

        /// <summary>
        /// Unregistering can throw if the channel is already gone; the finalizer swallows that
        /// since nothing can handle it there.
        /// </summary>
        ~IpcClient()
        {
            try
            {
                ChannelServices.UnregisterChannel(_clientChannel);
            }
            catch(Exception ex)
            {
                return;
            }
        }

        public void noticeStatus(string status)
        {
            try
            {
                _ipcStatus.ChangeStatus(status);
            }
            catch(Exception ex)
            {
                throw;
            }
        }
    }
}
