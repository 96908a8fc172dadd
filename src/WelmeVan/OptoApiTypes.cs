using System.Runtime.InteropServices;

// Types that OptoApiLib.dll takes and gives, declared here for OptoSerial's P/Invoke
// declarations and for the image settings kept in the registry.
namespace WelmeVan
{
    /// <summary>
    /// 撮像プロパティ。RegistryManager.ImgOutputProperty と Form_ImgProperty が読み書きする項目。
    /// The bools marshal as 4-byte BOOL values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ImgProperty
    {
        public int trimmedLeft;
        public int trimmedTop;
        public int trimmedRight;
        public int trimmedBottom;
        public int subSampHori;
        public int subSampVert;
        public int imageBits;
        public int imageFormat;
        public int jpegQuality;
        public int transferType;
        public bool transferMirror;
        public bool transferFlip;
        public int colorReverse;
    }

    /// <summary>
    /// 画像情報(幅、高さ、何ビットカラーか)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ImageInfo
    {
        public int width;
        public int height;
        public int bitCount;
    }

    /// <summary>
    /// 変換画像情報
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ConvertImageInfo
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// 出力モード。OptoSerial only passes it through to the library.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct OutputMode
    {
    }

    /// <summary>
    /// スキャナ情報。OptoSerial only passes it through to the library.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ScannerInformation
    {
    }

    /// <summary>
    /// The values are the data bit counts, so SerialPort.DataBits casts straight to them.
    /// </summary>
    public enum OptApi_DataBit
    {
        Bit7 = 7,
        Bit8 = 8
    }

    /// <summary>
    /// The same values as System.IO.Ports.Parity.
    /// </summary>
    public enum OptApi_Parity
    {
        None = 0,
        Odd = 1,
        Even = 2
    }

    /// <summary>
    /// The same values as System.IO.Ports.StopBits.
    /// </summary>
    public enum OptApi_StopBit
    {
        One = 1,
        Two = 2
    }

    public enum OptApi_FlowCtrl
    {
        None = 0
    }

    /// <summary>
    /// 撮像トリガタイプ。The values are the indexes of Form_ImageCapture's trigger list.
    /// </summary>
    public enum OptApi_ShootTriggerType
    {
        AutoShooting = 0,
        TriggerShoot = 1
    }

    public enum OptApi_TargetImageForR_30
    {
    }

    /// <summary>
    /// スキャナ接続ポート検索オプション
    /// </summary>
    public enum OptApi_SearchOption
    {
        /// <summary>制限なし</summary>
        None = 0,
        /// <summary>該当インターフェースのデバイスのみ</summary>
        InterfaceOnly = 1
    }
}

namespace WIME
{
    /// <summary>
    /// 画像フォーマット。Form_ImgProperty picks its list entry by the position of a value here,
    /// so the order follows that list: JPEG, then BMP.
    /// </summary>
    public enum OptApi_ImgFormat
    {
        JPEG = 1,
        BMP = 3
    }
}
