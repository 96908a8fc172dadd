using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace WIME
{
    /// <summary>
    /// 文字メッセージ送信
    /// </summary>
    public static class WindowMessage
    {
        [DllImport("user32.dll", EntryPoint = "PostMessageW")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// WM_CHAR with the UTF-16 value, then the delay in ms.
        /// </summary>
        public static void PostChar(IntPtr hWnd, int value, int delay)
        {
            Post(hWnd, WM.CHAR, value, delay);
        }

        /// <summary>
        /// WM_IME_CHAR with the UTF-16 value, then the delay in ms.
        /// </summary>
        public static void PostImeChar(IntPtr hWnd, int value, int delay)
        {
            Post(hWnd, WM.IME_CHAR, value, delay);
        }

        private static void Post(IntPtr hWnd, WM message, int value, int delay)
        {
            // lParam 1: a repeat count of one.
            PostMessage(hWnd, (uint)message, (IntPtr)value, (IntPtr)1);
            Thread.Sleep(delay);
        }
    }
}
