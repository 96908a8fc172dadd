using System;
using System.Threading;

namespace WIME
{
    /// <summary>
    /// 受信データの出力管理。Put queues the bytes and returns at once (it runs on the serial port's
    /// event thread); one worker thread sends them to the active window in order.
    /// </summary>
    public class OutputManager
    {
        private const uint ChunkSize = 4096;

        private readonly RingBuffer<byte> buffer = new RingBuffer<byte>((int)ChunkSize);
        private readonly AutoResetEvent arrived = new AutoResetEvent(false);
        private readonly Thread worker;
        private volatile bool finished;

        public int Delay { get; set; }
        public int KeyDelay { get; set; }
        public int CodePage { get; set; }
        public WM MessageType { get; set; }
        /// <summary>
        /// This manager's own copy of the table, given at construction.
        /// </summary>
        public ConversionManager ConversionManager { get; private set; }

        public OutputManager(int delay, int keyDelay, int codepage, WM messageType, ConversionManager conversionManager)
        {
            Delay = delay;
            KeyDelay = keyDelay;
            CodePage = codepage;
            MessageType = messageType;
            ConversionManager = new ConversionManager();
            ConversionManager.Set(conversionManager);

            worker = new Thread(Run);
            worker.IsBackground = true;
            worker.Start();
        }

        public void Put(byte[] data)
        {
            buffer.Put(data);
            arrived.Set();
        }

        /// <summary>
        /// Ends the worker once the output under way is done.
        /// </summary>
        public void Finish()
        {
            finished = true;
            arrived.Set();
            worker.Join();
        }

        private void Run()
        {
            // The tail of an incomplete multibyte character waits here for the next bytes.
            byte[] remainder = new byte[0];
            while (true)
            {
                arrived.WaitOne();
                if (finished)
                {
                    return;
                }

                OutputToActive output = new OutputToActive(Delay, KeyDelay);
                byte[] data;
                while ((data = output.Get(buffer, ChunkSize)).Length > 0)
                {
                    byte[] str = new byte[remainder.Length + data.Length];
                    Buffer.BlockCopy(remainder, 0, str, 0, remainder.Length);
                    Buffer.BlockCopy(data, 0, str, remainder.Length, data.Length);
                    try
                    {
                        remainder = output.Output(str, (uint)str.Length, CodePage, MessageType, ConversionManager, false);
                    }
                    catch (Exception)
                    {
                        // The bytes that failed are dropped; the worker stays for the next scan.
                        remainder = new byte[0];
                    }
                }
            }
        }
    }
}
