using System;
using System.Runtime.InteropServices;

namespace WIME
{
    /// <summary>
    /// キーイベント送信
    /// </summary>
    public static class KeyboardEvent
    {
        private const uint KEYEVENTF_KEYUP = 0x0002;

        /// <summary>
        /// Modifier bit and its virtual-key code: Shift, Ctrl, Alt.
        /// </summary>
        private static readonly byte[,] modifierKeys = { { 0x01, 0x10 }, { 0x02, 0x11 }, { 0x04, 0x12 } };

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// The key pressed and released while its modifier keys are held.
        /// </summary>
        public static void Post(byte key, byte modifier)
        {
            for (int i = 0; i < modifierKeys.GetLength(0); i++)
            {
                if ((modifier & modifierKeys[i, 0]) != 0)
                {
                    keybd_event(modifierKeys[i, 1], 0, 0, UIntPtr.Zero);
                }
            }
            keybd_event(key, 0, 0, UIntPtr.Zero);
            keybd_event(key, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
            for (int i = modifierKeys.GetLength(0) - 1; i >= 0; i--)
            {
                if ((modifier & modifierKeys[i, 0]) != 0)
                {
                    keybd_event(modifierKeys[i, 1], 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                }
            }
        }
    }
}
