/*
 * Receives status strings sent from another process and raises them as an event in the process
 * that hosts the object. Because IpcStatus derives from MarshalByRefObject, a client's
 * ChangeStatus call runs here, and with no subscriber the string is dropped.
 */
using System;
using System.Runtime.Remoting;
using System.Security;

namespace WelmeVan
{
    public class IpcStatus : MarshalByRefObject
    {
        public class StatusEventArgs : EventArgs
        {
            private string _State;

            public StatusEventArgs() { }

            public void setState(string state)
            {
                _State = state;
            }

            public string getState()
            {
                return _State;
            }
        }

        public delegate void CallEventHandler(StatusEventArgs e);
        public event CallEventHandler OnStatusEvent;

        public void ChangeStatus(string status)
        {
            if (OnStatusEvent != null)
            {
                var statusEventArgs = new StatusEventArgs();
                statusEventArgs.setState(status);
                this.OnStatusEvent(statusEventArgs); //イベント実行
            }
        }
    }
}
