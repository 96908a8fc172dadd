/*
 * Results that the connection dialog's GetLastError reports; Canceled stands until OK applies the
 * settings.
 */
namespace WIME
{
    /// <summary>
    /// 接続設定ダイアログの結果
    /// </summary>
    public enum ErrorCode
    {
        OK,
        Canceled,
        DeviceNameInvalid,
        IoCloseError,
        IoOpenError,
        CodepageInvalid,
        MessageTypeInvalid,
        Unknown
    }
}
