using System;
using System.IO.Ports;
using System.Threading;

namespace WIME
{
    public class ComportStatusEventArg : EventArgs
    {
        /// <summary>
        /// Whether the port's name is among SerialPort.GetPortNames().
        /// </summary>
        public bool portExist;

        public ComportStatusEventArg(bool portExist)
        {
            this.portExist = portExist;
        }
    }

    /// <summary>
    /// COMポート監視。One background thread raises PortStatus each interval; the handler runs on
    /// that thread, so one check runs at a time.
    /// </summary>
    public class ComportStatusChecker
    {
        public delegate void PortStatusEventHandler(object sender, ComportStatusEventArg e);
        public event PortStatusEventHandler PortStatus;

        private Thread thread;
        private ManualResetEvent stop;

        public void Start(SerialPort port, int intervalMs)
        {
            ManualResetEvent stopThis = stop = new ManualResetEvent(false);
            thread = new Thread(() => Run(port, intervalMs, stopThis));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Returns once the check under way, if any, has ended.
        /// </summary>
        public void Suspend()
        {
            if (thread != null)
            {
                stop.Set();
                thread.Join();
                thread = null;
            }
        }

        public void Resume(SerialPort port, int intervalMs)
        {
            Suspend();
            Start(port, intervalMs);
        }

        public void Abort()
        {
            Suspend();
        }

        private void Run(SerialPort port, int intervalMs, WaitHandle stopThis)
        {
            while (!stopThis.WaitOne(intervalMs))
            {
                bool exist = Array.IndexOf(SerialPort.GetPortNames(), port.PortName) >= 0;
                PortStatusEventHandler portStatus = PortStatus;
                if (portStatus != null)
                {
                    portStatus(this, new ComportStatusEventArg(exist));
                }
            }
        }
    }
}
