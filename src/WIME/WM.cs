namespace WIME
{
    /// <summary>
    /// 出力メッセージ種別(レジストリ "MessageType" に保存される値)
    /// </summary>
    public enum WM
    {
        /// <summary>
        /// No window message: the text is pasted through the clipboard.
        /// </summary>
        NONE = 0,
        CLIPBOARD = 0,
        CHAR = 0x102,
        IME_CHAR = 0x286
    }
}
