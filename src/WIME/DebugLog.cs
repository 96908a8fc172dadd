using System;

namespace WIME
{
    /// <summary>
    /// 診断用トレース。Each line goes, with its time, to whoever listens (the diagnostics window).
    /// </summary>
    public static class DebugLog
    {
        public static event Action<string> Written;

        public static void Write(string text)
        {
            Action<string> written = Written;
            if (written != null)
            {
                written(DateTime.Now.ToString("HH:mm:ss.fff ") + text);
            }
        }
    }
}
