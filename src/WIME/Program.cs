/*
 * Runs a single instance of the application, guarded by a named mutex that the Global prefix makes
 * visible across sessions. A later launch opens no window; given exactly one argument, it forwards
 * that string to the running instance over IPC. Any exception ends the process silently, including
 * WaitOne reporting an abandoned mutex.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace WIME
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //ミューテックスの作成
            Mutex mutex = new Mutex(false, "Global\\WIME");
            try
            {
                // A zero timeout tests ownership without waiting.
                if (!mutex.WaitOne(0, false))
                {
                    if (args.Length == 1)
                    {
                        var client = new WelmeVan.IpcClient(Application.ProductName, WIME.Properties.Resources.String_ObjUri);
                        client.noticeStatus(args[0]);
                    }
                }
                else
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form1());
                    mutex.ReleaseMutex();
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                mutex.Close();
            }
        }
    }
}
