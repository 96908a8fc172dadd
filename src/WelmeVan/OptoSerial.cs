/*
 * Wraps a native serial scanner library through P/Invoke and exposes its calls as instance
 * methods, most of which pass their arguments straight through and return the library's status
 * code, where 0 means success. Constructing an instance initializes the library, and finalization
 * shuts it down; Create, Open, Close and Delete manage the session in between. Open stores the
 * connection settings in fields so that CheckDownloadComplete can close and reopen the port with
 * them after DownloadProc has sent a program file to the device. Several calls take a window
 * handle and a message ID, which the library uses to address window messages. Managed byte buffers
 * are pinned with fixed only for the length of each native call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

// WelmeVan.dll_を参考にC#化した物です
namespace WelmeVan
{
    public class OptoSerial
    {
        #region プラグイン内部でメッセージをやり取り用
        /// <summary>
        /// WM_USER (0x0400) is the first value of the Windows range for application-defined
        /// messages, so WM_CNTUP is 0x0401 and WM_DLCNT is 0x0402.
        /// </summary>
        const int WM_USER = 0x0400;
        public const int WM_CNTUP = WM_USER + 1;
        public const int WM_DLCNT = WM_USER + 2;
        #endregion

        #region OptoApiLib.dllのメソッド
        #region プロパティ、API関係
        /// <summary>
        /// Every import uses the Cdecl convention, so the caller pops the arguments. Each signature
        /// must match the native export exactly, because nothing checks it at compile time.
        /// </summary>
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void OptApi_Initialize();
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void OptApi_Finalize();
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_Create();
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void OptApi_Delete();
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_Open(int nPort, int nBaudrate, OptApi_DataBit dataBits, OptApi_Parity parity, OptApi_StopBit stopBits, OptApi_FlowCtrl flowCtrl, int VCPFlag);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void OptApi_Close();
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int OptApi_IsOpen();
        #endregion
        #region 撮像プロパティ
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_GetImageProperty(ref ImgProperty imgProperty);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SetImageProperty(ref ImgProperty imgProperty);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_GetImagePropertyEx(UInt32 imageType, ref ImgProperty imgProperty);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SetImagePropertyEx(UInt32 imageType, ref ImgProperty imgProperty);
        #endregion
        #region 出力モード
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_GetOutputMode(ref OutputMode outputMode);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SetOutputMode(ref OutputMode outputMode);
        #endregion
        #region 撮影、反映、転送
        /// <summary>
        /// The void* window handle parameters receive IntPtr.ToPointer() from the public wrappers,
        /// so callers never handle raw pointers themselves.
        /// </summary>
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_ManualShootImage(void* hWnd, UInt32 messageId, OptApi_ShootTriggerType type, UInt32 timeout);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetTargetImage(void* hWnd, UInt32 messageId, OptApi_TargetImageForR_30 imageType);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetTargetImageEx(void* hWnd, UInt32 messageId, OptApi_TargetImageForR_30 imageType, int nTargetNumber);
        #endregion
        #region バージョンアップ
        /// <summary>
        /// CharSet.Ansi marshals filePath as a narrow, null-terminated string for the native side.
        /// </summary>
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static unsafe extern UInt32 OptApi_DownloadProc(void* hWnd, UInt32 messageId, string filePath, UInt32 forced);
        #endregion
        #region 各種画像登録
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static unsafe extern UInt32 OptApi_RevImgTransfer(void* hWnd, UInt32 messageId, string filePath);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_RevImgDataTransfer(void* hWnd, UInt32 messageId, byte* srcData, UInt32 srcSize, int width, int height, int bitCount);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetImgDataSize(string filePath, out ImageInfo imgInfo, UInt32* dataLength);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_ReadImageData(string filePath, byte* rasterData, UInt32 dataLength);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_ConvertImageData(ref ImageInfo imgInfo, byte* srcData, UInt32 srcSize, ref ConvertImageInfo convertImage, byte* dstData, UInt32  dstSize);
        #endregion
        #region プロパティ
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetFrameSkipNum(int* num);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SetFrameSkipNum(int num);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetTriggerMode(int* mode);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SetTriggerMode(int mode);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetDecodeDataFormat(bool* enable);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SetDecodeDataFormat(bool enable);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetStreamingMode(bool* enable);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SetStreamingMode(bool enable);
        #endregion
        #region 読み込み、書き込み
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_SendCommand(string command, UInt32 length);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_Read(byte* recvData, UInt32 length, UInt32 timeout);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_ReadBuff(byte* recvData, UInt32 maxLength, UInt32* recvSize, string terminate, UInt32 timeout);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_ReadDataFormat(ref ScannerInformation scannerInfo, byte* recvData, UInt32 recvMaxSize, UInt32 timeout);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_Write(byte* szMessage, UInt32 length);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern UInt32 OptApi_GetCapturedData(byte* imageData, UInt32 imageSize, UInt32 imgType = 0);
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_GetImageSize();
        #endregion
        #region バージョン情報
        /// <summary>
        /// The StringBuilder is an LPStr output buffer that the native code fills. Its capacity
        /// must cover the maxLength passed with it.
        /// </summary>
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern UInt32 OptApi_GetSoftVersion([MarshalAs(UnmanagedType.LPStr)] StringBuilder szMessage, UInt32 maxLength);
        #endregion
        #region COM関係
        /// <summary>
        /// CharSet.Unicode together with LPTStr marshals the port list buffer as wide characters.
        /// The other string imports use narrow strings.
        /// </summary>
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        static extern UInt32 OptApi_GetComPortList([MarshalAs(UnmanagedType.LPTStr)] StringBuilder szMessage, UInt32 maxLength, OptApi_SearchOption option);
        [
            DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_IsVendorIdMivanix(int port);
        #endregion
        #region 該当デバイスの識別
        /// <summary>
        /// The native export name is spelled this way, and the wrapper method below keeps the same
        /// spelling.
        /// </summary>
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void OptApi_ClaerLastState();
        [
            DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void OptApi_StopEvent();
        [DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void OptApi_ResetEvent();
        [
            DllImport("OptoApiLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 OptApi_GetLastError();
        #endregion
        #endregion

        #region 内部変数
        /// <summary>
        /// These fields keep the most recent Open settings. CheckDownloadComplete reuses them when
        /// it reopens the port.
        /// </summary>
        private int _port;
        private int _parity;
        private int _flowCtrl;
        private bool _vcpFlag;
        #endregion

        #region コンストラクタ、デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OptoSerial()
        {
            // Each instance initializes the native library once. The finalizer pairs this with
            // OptApi_Finalize.
            OptApi_Initialize();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~OptoSerial()
        {
            // The finalizer runs on the GC finalizer thread at a time the runtime chooses. Any
            // exception is swallowed, because an exception escaping a finalizer would terminate
            // the process.
            try
            {
                OptApi_Finalize();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region プロパティ、API関係
        /// <summary>
        /// 開始処理
        /// </summary>
        /// <param name=""></param>
        /// <returns>0:正常 1以上:異常を表します</returns>
        public UInt32 Create()
        {
            // The native status code is passed through unchanged, with 0 meaning success.
            return OptApi_Create();
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name=""></param>
        public void Delete()
        {
            OptApi_Delete();
            return;
        }
        #region 通信開始
        /// <summary>
        /// These defaults apply to the reopen in CheckDownloadComplete only if Open was never
        /// called. They stand for 9600 baud, 8 data bits and 1 stop bit before any overwrite.
        /// </summary>
        private int _baudrate = 9600;
        private int _dataBits = 8;
        private int _stopBits = 1;
        /// <summary>
        /// 通信開始
        /// </summary>
        /// <param name="port">ポート番号</param>
        /// <param name="baudrate">ボーレート</param>
        /// <param name="dataBits">データビット</param>
        /// <param name="parity">パリティビット</param>
        /// <param name="stopBits">ストップビット</param>
        /// <param name="flowCtrl">フローコントロール</param>
        /// <param name="vcpFlag">バーチャルCOM有効化フラグ</param>
        /// <returns>0:正常 1以上:異常を表します</returns>
        public UInt32 Open(int port, int baudrate, int dataBits, int parity, int stopBits, int flowCtrl, bool vcpFlag)
        {
            // All settings are stored before the native call, so they are kept even when the open
            // fails.
            _port = port;
            _baudrate = baudrate;
            _dataBits = dataBits;
            _parity = parity;
            _stopBits = stopBits;
            _flowCtrl = flowCtrl;
            _vcpFlag = vcpFlag;

            // The int arguments are cast to the enum types without any range check.
            // Convert.ToInt32 turns the VCP flag into 1 or 0.
            return OptApi_Open(_port, _baudrate, (OptApi_DataBit)_dataBits, (OptApi_Parity)_parity, (OptApi_StopBit)_stopBits, (OptApi_FlowCtrl)_flowCtrl, Convert.ToInt32(_vcpFlag));
        }
        #endregion
        /// <summary>
        /// 通信終了
        /// </summary>
        /// <param></param>
        public void Close()
        {
            OptApi_Close();
        }

        /// <summary>
        /// 接続確認
        /// </summary>
        /// <param></param>
        /// <returns>0:接続なし 1:接続中</returns>
        public int IsOpen()
        {
            return OptApi_IsOpen();
        }
        #endregion

        #region 撮像プロパティ
        /// <summary>
        /// 通常画像の撮像プロパティの取得
        /// </summary>
        /// <param name="imgProperty">撮像プロパティ情報の格納用</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        public UInt32 GetImageProperty(ref ImgProperty imgProperty)
        {
            return OptApi_GetImageProperty(ref imgProperty);
        }

        /// <summary>
        /// 通常画像の撮像プロパティの設定
        /// </summary>
        /// <param name="imgProperty">撮像プロパティ情報の設定用</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        public UInt32 SetImageProperty(ref ImgProperty imgProperty)
        {
            return OptApi_SetImageProperty(ref imgProperty);
        }

        /// <summary>
        /// 任意の画像の撮像プロパティの取得
        /// </summary>
        /// <param name="imageType">画像の種類</param>
        /// <param name="imgProperty">撮像プロパティ情報の格納用</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        public UInt32 GetImagePropertyEx(UInt32 imageType, ref ImgProperty imgProperty)
        {
            return OptApi_GetImagePropertyEx(imageType, ref imgProperty);
        }

        /// <summary>
        /// 任意の画像の撮像プロパティの設定
        /// </summary>
        /// <param name="imageType">画像の種類</param>
        /// <param name="imgProperty">撮像プロパティ情報の設定用</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        public UInt32 SetImagePropertyEx(UInt32 imageType, ref ImgProperty imgProperty)
        {
            return OptApi_SetImagePropertyEx(imageType, ref imgProperty);
        }
        #endregion

        #region 出力モード
        /// <summary>
        /// 出力モードの取得
        /// </summary>
        /// <param name="outputMode">出力モードの格納用</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        public UInt32 GetOutputMode(ref OutputMode outputMode)
        {
            return OptApi_GetOutputMode(ref outputMode);
        }

        /// <summary>
        /// 出力モードの設定
        /// </summary>
        /// <param name="outputMode">出力モードの設定用</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        public UInt32 SetOutputMode(ref OutputMode outputMode)
        {
            return OptApi_SetOutputMode(ref outputMode);
        }
        #endregion

        #region 撮影、反映、転送
        /// <summary>
        /// 撮影
        /// </summary>
        /// <param name="hWnd">メッセージ処理対象のウィンドウハンドル</param>
        /// <param name="messageId">ウィンドウメッセージID</param>
        /// <param name="type">撮像トリガタイプ</param>
        /// <param name="timeout">タイムアウト時間(単位：ms)</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        unsafe public UInt32 ManualShootImage(IntPtr handle, UInt32 messageId, OptApi_ShootTriggerType type, UInt32 timeout)
        {
            // The IntPtr is converted to void* for the import. A zero handle becomes a null
            // pointer.
            return OptApi_ManualShootImage(handle.ToPointer(), messageId, type, timeout);
        }
        /// <summary>
        /// 画像の反映
        /// </summary>
        /// <param name="hWnd">メッセージ処理対象のウィンドウハンドル</param>
        /// <param name="messageId">ウィンドウメッセージID</param>
        /// <param name="imageType">画像の種類</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        unsafe public UInt32 GetTargetImage(IntPtr handle, UInt32 messageId, OptApi_TargetImageForR_30 imageType)
        {
            return OptApi_GetTargetImage(handle.ToPointer(), messageId, imageType);
        }

        /// <summary>
        /// 画像の反映
        /// </summary>
        /// <param name="hWnd">メッセージ処理対象のウィンドウハンドル</param>
        /// <param name="messageId">ウィンドウメッセージID</param>
        /// <param name="imageType">画像の種類</param>
        /// <param name="nTargetNumber">対象画像の番号</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        unsafe public UInt32 GetTargetImageEx(IntPtr handle, UInt32 messageId, OptApi_TargetImageForR_30 imageType, int nTargetNumber)
        {
            return OptApi_GetTargetImageEx(handle.ToPointer(), messageId, imageType, nTargetNumber);
        }
        #endregion

        #region バージョンアップ
        /// <summary>
        /// プログラムの転送
        /// </summary>
        /// <param name="hWnd">メッセージ処理対象のウィンドウハンドル</param>
        /// <param name="messageId">ウィンドウメッセージID</param>
        /// <param name="filePath">バージョンアップ用ファイルのパス</param>
        /// <param name="forced">強制VUフラグ</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        unsafe public UInt32 DownloadProc(IntPtr handle, UInt32 messageId, string filePath, UInt32 forced)
        {
            // 前バージョンを取得
            String bSoftVersion = GetSoftVersion();

            // バージョンアップ実行
            UInt32 nRet = OptApi_DownloadProc(handle.ToPointer(), messageId, filePath, forced);
            // The version string read before the download decides later whether to reconnect. A
            // failed download returns its code at once, and no reconnect is tried.
            if (nRet != 0)
            {
                return nRet;
            }
                // This runs only after a successful download. It returns 0 when no reconnect is
                // needed, and otherwise the status of the last reopen attempt.
                return CheckDownloadComplete(bSoftVersion, _port, _vcpFlag);
        }

        /// <summary>
        /// バージョンアップ完了チェック
        /// TF-scanの場合、接続ポートに対し、切断、再度接続を行う
        /// </summary>
        /// <param name="softVersion">バージョンアップ前のソフトバージョン</param>
        /// <param name="portNum">ポート番号</param>
        /// <param name="vcpFlag">VCPの有無</param>
        /// <returns>0:OK 0以外はNG</returns>
        public UInt32 CheckDownloadComplete(String softVersion ,int portNum ,bool vcpFlag)
        {
            // nRet stays 0 unless the reconnect path runs OptApi_Open.
            bool reconnect = false;
            UInt32 nRet = 0;
            
            // The name is wrapped in parentheses, so a port of 3 gives "(COM3)". That matches a
            // list entry ending in "(COM3)" but not one containing "(COM30)".
            String comName = "(COM" + portNum.ToString() + ")";

            // The version prefix selects the reconnect path. Two-letter "BD" and "BF" prefixes set
            // reconnect, but "BFM" is tested first and leaves it false, so a "BFM…" version is
            // never caught by the "BF" check below. An empty version, from a failed query, matches
            // none of them.
            if (softVersion.StartsWith("BD"))
            {
                reconnect = true;
            }
            else
            {
                if (softVersion.StartsWith("BFM"))
                {
                    //SE1223用の処理になるので、そのままreconnect　false
                }
                else
                {
                    if (softVersion.StartsWith("BF"))
                    {
                        reconnect = true;
                    }
                }
            }

            // When reconnect is false, or VCP is off, nothing is closed or reopened and the result
            // stays 0 from its initial value.
            if (reconnect)
            {
                if (vcpFlag)
                {
                    // The port is closed and the library's last state is cleared before the device
                    // restarts. The search below then sees the newly listed port.
                    OptApi_Close();
                    OptApi_ClaerLastState();
                    // Worst case for this path: 6 seconds here, up to 40 polls of 1 second each,
                    // then up to 101 open attempts spaced 100 ms apart, about 56 seconds in all.
                    System.Threading.Thread.Sleep(6000);
                    // The loop stops at the first poll that finds comName in the port list. If all
                    // 40 polls miss, it falls through to the reopen attempts anyway.
                    for (int cnt = 0; cnt < 40; cnt++)
                    {
                        System.Threading.Thread.Sleep(1000); // 指定したミリ秒間(1秒)停止

                        // 再度接続
                        if (SearchDevice(comName, OptApi_SearchOption.None))
                        {
                            break;
                        }
                    }

                    //Close後，正常なOpenを行うには少し時間を開けないと無理
                    for (int cnt = 0; ; cnt++)
                    {
                        // The reopen uses the fields stored by Open, not the portNum and vcpFlag
                        // arguments. The two only agree when the caller passes the current
                        // settings, as DownloadProc does.
                        nRet = OptApi_Open(_port, _baudrate, (OptApi_DataBit)(_dataBits), (OptApi_Parity)(_parity), (OptApi_StopBit)(_stopBits), (OptApi_FlowCtrl)(_flowCtrl), Convert.ToInt32(_vcpFlag));
                        // cnt counts from 0 through 100, so up to 101 attempts run. The loop ends
                        // with the first 0 status or with the last failing code.
                        if (nRet == 0 || cnt >= 100)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100); // 指定したミリ秒間(0.1秒)停止
                    }
                }
            }

            // The caller gets either the initial 0 or the result of the final OptApi_Open.
            return nRet;
        }

        ///　指定したCOM名のデバイスを検索する
        private bool SearchDevice(String comName ,OptApi_SearchOption option = OptApi_SearchOption.None)
        {
            String[] allComName;

            // GetComPortList returns null both on failure and for an empty list, so either case
            // makes this search return false.
            allComName = GetComPortList(option);
            if (null != allComName)
            {
                foreach (String str in allComName)
                {
                    // IndexOf returns -1 when comName is absent. The test counts only a match
                    // found after the first character, such as a parenthesized name that follows a
                    // description.
                    if (str.IndexOf(comName) > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region 各種画像の登録
        /// <summary>
        /// 画像転送
        /// </summary>
        /// <param name="hWnd">メッセージ処理対象のウィンドウハンドル</param>
        /// <param name="messageId">ウィンドウメッセージID</param>
        /// <param name="filePath">転送画像データファイルパス</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        unsafe public UInt32 RevImgTransfer(IntPtr handle, UInt32 messageId, string filePath)
        {
            UInt32 nErrNo = 0;
            // The native function reads and sends the file in one call. Its status code is
            // returned as is.
            nErrNo = OptApi_RevImgTransfer(handle.ToPointer(), messageId, filePath);
            return nErrNo;
        }

        /// <summary>
        /// 画像転送
        /// </summary>
        /// <param name="hWnd">メッセージ処理対象のウィンドウハンドル</param>
        /// <param name="messageId">ウィンドウメッセージID</param>
        /// <param name="filePath">転送画像データファイルパス</param>
        /// <param name="convImgInfo">変換画像情報</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        unsafe public UInt32 RevImgTransfer(IntPtr handle, UInt32 messageId, string filePath, ref ConvertImageInfo convImgInfo)
        {
            // Starts non-zero, and is set non-zero again by the catch below, so an exception
            // returns a failure code instead of 0.
            UInt32 nErrNo = 1;    //とりあえずNGを入れておく
            // Each native step returns its own nonzero code as soon as it fails, so a caller can
            // tell which step failed from the value.
            try
            {
                ImageInfo imageInfo;              // 画像情報 

                UInt32 size;	                  // 画像データサイズ

                // ファイル情報取得
                // ファイルサイズ、画像情報(幅、高さ、何ビットカラーか)
                nErrNo = OptApi_GetImgDataSize(filePath, out imageInfo, &size);
                // imageInfo and size are valid only when this returns 0. On failure the method
                // returns before allocating anything.
                if (nErrNo != 0)
                    return nErrNo;
                // The buffer is sized to the length the library reported. With a size of 0 the
                // array is empty, and fixed then yields a null pointer.
                byte[] readData = new byte[size];

                // readData stays pinned while both nested native calls use p. Both calls finish
                // before the fixed block releases it.
                fixed (byte* p = readData)
                {
                    //ファイルをread
                    nErrNo = OptApi_ReadImageData(filePath, p, size);
                    if (nErrNo != 0)
                    {
                        return nErrNo;
                    }

                    // サイズ指定の場合(高さ48 仕様の場合のみサポートされる)と
                    // 自動変換(全消し)を行う場合に必要
                    // 全消し白の場合
                    uint convSize = (uint)(convImgInfo.width * convImgInfo.height * ((imageInfo.bitCount + 7) / 8));

                    // convSize covers width × height pixels at whole bytes per pixel, with
                    // bitCount rounded up by (bitCount + 7) / 8. For example, 640 × 48 at 1 bit
                    // gives 30720 bytes, and at 24 bits gives 92160.
                    byte[] convData = new byte[convSize];
                    // The converted buffer stays pinned through both the conversion and the
                    // transfer, which reads from the same pointer.
                    fixed (byte* converted = convData)
                    {
                        // The file data goes in as size bytes, and the output is written into the
                        // convSize-byte buffer in the form described by convImgInfo.
                        nErrNo = OptApi_ConvertImageData(ref imageInfo, p, size, ref convImgInfo, converted, convSize);
                        if (nErrNo != 0)
                        {
                            // 関数をよびぬける
                            return nErrNo;
                        }

                        //データ転送
                        nErrNo = OptApi_RevImgDataTransfer(handle.ToPointer(), messageId, converted, convSize, convImgInfo.width, convImgInfo.height, imageInfo.bitCount);
                        // The transfer sends the converted data with convImgInfo's width and
                        // height but the source file's bitCount. That bit count is the same one
                        // used to size convSize.
                        if (nErrNo != 0)
                        {
                            return nErrNo;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                e.ToString();
                // Any managed exception, for example from allocating a large array or from a
                // missing native entry point, is reported as status 1.
                nErrNo = 1;
            }

            return nErrNo;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 連続読み込み待機時間の取得
        /// </summary>
        /// <param name="num">連続読み込み待機時間の格納用(0～5000)</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 GetFrameSkipNum(out int num)
        {
            // Because an out parameter cannot have its address taken directly, the native call
            // writes to a local, which is then copied out.
            int temp;
            UInt32 ret = OptApi_GetFrameSkipNum(&temp);
            num = temp;
            return ret;
        }

        /// <summary>
        /// 連続読み込み待機時間の設定
        /// </summary>
        /// <param name="num">連続読み込み待機時間の設定用(0～5000)</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        public UInt32 SetFrameSkipNum(int num)
        {
            // The value goes to the library unchecked. Per this method's documentation the valid
            // range is 0 to 5000.
            return OptApi_SetFrameSkipNum(num);
        }

        /// <summary>
        /// トリガモードの取得
        /// </summary>
        /// <param name="mode">トリガモードの格納用</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 GetTriggerMode(out int mode)
        {
            int temp;
            // The same local-then-copy pattern as GetFrameSkipNum lets the native side write
            // through a plain int pointer.
            UInt32 ret = OptApi_GetTriggerMode(&temp);
            mode = temp;
            return ret;
        }

        /// <summary>
        /// トリガモードの設定
        /// </summary>
        /// <param name="mode">トリガモードの設定用</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        public UInt32 SetTriggerMode(int mode)
        {
            return OptApi_SetTriggerMode(mode);
        }

        /// <summary>
        /// バーコードのデータフォーマット付き読み込み有効化フラグの取得
        /// </summary>
        /// <param name="enable">バーコードのデータフォーマット付き読み込み有効化フラグ</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 GetDecodeDataFormat(out bool enable)
        {
            bool temp;
            // The native side writes a bool through the pointer. The import has no marshalling
            // attribute, so it is a single byte, the size of a C# bool.
            UInt32 ret = OptApi_GetDecodeDataFormat(&temp);
            enable = temp;
            return ret;
        }

        /// <summary>
        /// バーコードのデータフォーマット付き読み込み有効化フラグの設定
        /// </summary>
        /// <param name="enable">バーコードのデータフォーマット付き読み込み有効化フラグ</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        public UInt32 SetDecodeDataFormat(bool enable)
        {
            // The bool goes to the library as the import declares it, with no conversion in this
            // wrapper.
            return OptApi_SetDecodeDataFormat(enable);
        }

        /// <summary>
        /// ストリーミング時データ送信有効無効設定の取得
        /// </summary>
        /// <param name="enable">ストリーミング時データ送信有効無効</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 GetStreamingMode(out bool enable)
        {
            bool temp;
            // As with GetDecodeDataFormat, a local bool receives the native write before it is
            // assigned to the out parameter.
            UInt32 ret = OptApi_GetStreamingMode(&temp);
            enable = temp;
            return ret;
        }

        /// <summary>
        /// ストリーミング時データ送信有効無効設定の設定
        /// </summary>
        /// <param name="enable">ストリーミング時データ送信有効無効</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        public UInt32 SetStreamingMode(bool enable)
        {
            return OptApi_SetStreamingMode(enable);
        }
        #endregion

        #region 読み込み、書き込み
        /// <summary>
        /// コマンド送信
        /// </summary>
        /// <param name="command">送信コマンド</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        public UInt32 SendCommand(string command)
        {
            // The length is command.Length, the number of UTF-16 chars, while the string itself is
            // marshalled as ANSI by default. The other overload lets the caller give the length
            // directly.
            return OptApi_SendCommand(command, (uint)command.Length);
        }

        /// <summary>
        /// コマンド送信
        /// </summary>
        /// <param name="command">送信コマンド</param>
        /// <param name="length">送信コマンドデータ長</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        public UInt32 SendCommand(string command, UInt32 length)
        {
            // The caller-supplied length goes to the library unchanged. It is not checked against
            // the string's length.
            return OptApi_SendCommand(command, length);
        }

        /// <summary>
        /// データ受信
        /// </summary>
        /// <param name="recvData">受信データ格納用ポインタ</param>
        /// <param name="maxLength">受信データ格納用バッファサイズ</param>
        /// <param name="timeout">受信タイムアウト時間(単位：ms)</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 Read(byte[] recvData, UInt32 maxLength, UInt32 timeout)
        {
            UInt32 ret = 0;

            try
            {
                // The array is pinned only for the call. The native side may write up to maxLength
                // bytes, so recvData must hold at least that many.
                fixed (byte* p = recvData)
                {
                    // A timeout or read failure shows up only as the returned status. Whatever the
                    // library wrote stays in recvData.
                    ret = OptApi_Read(p, maxLength, timeout);
                }
                return ret;
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return ret;
        }

        /// <summary>
        /// データ受信可変長
        /// </summary>
        /// <param name="recvData">受信データ格納用ポインタ</param>
        /// <param name="maxLength">受信データ格納用バッファサイズ</param>
        /// <param name="recvSize">受信したデータ長</param>
        /// <param name="terminate">終端文字列</param>
        /// <param name="timeout">受信タイムアウト時間(単位：ms)</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 ReadBuff(byte[] recvData, UInt32 maxLength, out UInt32 recvSize, string terminate, UInt32 timeout)
        {
            UInt32 ret = 0;

            try
            {
                UInt32 temp;
                fixed (byte* p = recvData)
                {
                    // The terminator string is marshalled as ANSI by default, and recvSize
                    // receives the count the native side reports.
                    ret = OptApi_ReadBuff(p, maxLength, &temp, terminate, timeout);
                }
                // The size is copied out only after the buffer is unpinned. That is the earliest
                // point the out parameter can be set from the local.
                recvSize = temp;
                return ret;
            }
            catch (Exception e)
            {
                e.ToString();
                // An out parameter must be assigned on every path, so the exception path sets the
                // size to 0.
                recvSize = 0;
            }
            return ret;
        }

        /// <summary>
        /// データ受信データフォーマット付き
        /// </summary>
        /// <param name="scannerInfo">スキャナ情報格納用ポインタ</param>
        /// <param name="recvData">受信データ格納用ポインタ</param>
        /// <param name="maxLength">受信データ格納用バッファサイズ</param>
        /// <param name="timeout">受信タイムアウト時間(単位：ms)</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 ReadDataFormat(ref ScannerInformation scannerInfo, byte[] recvData, UInt32 recvMaxSize, UInt32 timeout)
        {
            UInt32 ret = 0;

            try
            {
                fixed (byte* p = recvData)
                {
                    // scannerInfo is passed by reference, so the native side fills the caller's
                    // struct directly while recvData is pinned.
                    ret = OptApi_ReadDataFormat(ref scannerInfo, p, recvMaxSize, timeout);
                }
                return ret;
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return ret;
        }

        /// <summary>
        /// データ送信
        /// </summary>
        /// <param name="reqData">送信データポインタ</param>
        /// <param name="length">送信データサイズ</param>
        /// <returns>0:正常 0以上:異常を表す</returns>
        unsafe public UInt32 Write(byte[] reqData, UInt32 maxLength)
        {
            UInt32 ret = 0;
            try
            {
                fixed (byte* p = reqData)
                {
                    // The return inside fixed still unpins the array as control leaves the block.
                    // The byte count sent is the maxLength argument, not the array length.
                    return OptApi_Write(p, maxLength);
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return ret;
        }

        /// <summary>
        /// 通常画像取り込み
		/// 無効化するとメッセージハンドラで取得した画像のデータを取り出せなくなる
        /// </summary>
        /// <param name="imageData">画像データのポインタ</param>
        /// <param name="imageSize">画像データずに確保したバッファサイズ</param>
        /// <param name="imgType">画像の種類</param>
        /// <returns>0:正常 0以上:異常を表します</returns>
        unsafe public UInt32 GetCapturedData(IntPtr image, UInt32 imageSize, UInt32 imgType = 0)
        {
            // The caller owns the unmanaged memory behind image, and it must hold at least
            // imageSize bytes. imgType defaults to 0, the same as in the import.
            return OptApi_GetCapturedData((byte*)image.ToPointer(), imageSize, imgType);
        }

        /// <summary>
        /// 画像サイズ取得
        /// </summary>
        /// <returns>画像サイズ</returns>
        public int GetImageSize()
        {
            // The native UInt32 is cast to int in the default unchecked context.
            return (int)OptApi_GetImageSize();
        }
        #endregion

        #region バージョン情報
        /// <summary>
        /// ソフトバージョン情報取得
        /// </summary>
        /// <returns>ソフトバージョン文字列 取得失敗時は空文字</returns>
        unsafe public string GetSoftVersion()
        {
            // Capacity is 256 while 255 is passed as the limit, which leaves room for the
            // terminating null in the native buffer.
            StringBuilder sb = new StringBuilder(256);

            if (OptApi_GetSoftVersion(sb, 255) == 0)
            {
                // The version string is returned as the library wrote it. Its leading characters
                // are what CheckDownloadComplete compares against "BD", "BF" and "BFM".
                return sb.ToString();
            }

            // An empty string is returned on failure, and DownloadProc passes it on unchanged.
            return "";
        }
        #endregion

        #region COM関係の処理
        /// <summary>
        /// COMポートリスト取得
        /// </summary>
        /// <param name="option">スキャナ接続ポート検索オプション　０＝制限なし　１＝該当インターフェースのデバイスのみ</param>
        /// <returns>ポート名の配列 取得失敗時や0件の場合はnull</returns>
        unsafe public string[] GetComPortList(OptApi_SearchOption option)
        {
            // The buffer holds 10 × 1024 = 10240 characters. The same number is passed as the
            // native limit.
            const int bufLen = 10 * 1024; //現状のCOMポートの個数や名前から10kbもあれば十分なはず

            StringBuilder strPort = new StringBuilder(bufLen);

            uint ret = OptApi_GetComPortList(strPort, (UInt32)bufLen, option);
            if (ret == 0)
            {
                // A successful call that writes nothing gives null, the same result as a failure.
                // Callers therefore check only for null.
                if (strPort.Length < 1)
                {
                    //取得できたが0だったらnullを返す
                    return null;
                }
                // Entries are split on commas with no trimming, so any spaces the library puts
                // around names stay in the strings.
                return strPort.ToString().Split(',');
            }

            return null;
        }

        ///
        /// COMポートに割り当たっている番号を返す
        /// 
        /// ツールバーの表示名
        /// "COM"を含んだ"COMxx"の形式の名前
        public String GetComPortName(String name)
        {
            // The pattern takes "COM" and one to three digits, with a first digit from 1 to 9.
            // "USB Serial (COM12)" gives "COM12", and "COM0" does not match.
            Regex r = new Regex(@"COM[1-9][0-9]?[0-9]?");

            Match m = r.Match(name);
            if (m.Success)
            {
                // Only the first match is returned, so a name holding two COM names yields the
                // earlier one.
                return m.Value;
            }
            else
            {
                // An empty string for no match keeps callers from handling null. IsVendorIdMivanix
                // tests its length for this case.
                return "";
            }
        }

        /// <summary>
        /// スキャナのVendor-IDがOptiocnであるかを確認
        /// USB接続以外で呼ばれた場合は１を返す
        /// </summary>
        /// <param name="port">COMポート番号</param>
        /// <returns>1:正常 0:異常を表す</returns>
        public bool IsVendorIdMivanix(String name)
        {
            // The digits after "COM" are passed as the port number. A name without one is no port
            // the library can check, and gives false.
            String comPortName = GetComPortName(name);
            return (comPortName.Length > 3) && (OptApi_IsVendorIdMivanix(Union.ToInt(comPortName.Substring(3))) != 0);
        }
        #endregion
        #region 該当デバイスの識別
        /// <summary>
        /// 該当デバイスの記録がされているかを調べる前にクリアする
        /// </summary>
        public void ClaerLastState()
        {
            // This is the same native call that CheckDownloadComplete makes before waiting for the
            // port to come back.
            OptApi_ClaerLastState();
        }

        /// <summary>
        /// USB切断イベントの記録
        /// </summary>
        public void StopEvent()
        {
            // Each of these three methods is a bare pass-through. The order of use is left to the
            // caller.
            OptApi_StopEvent();
        }

        /// <summary>
        /// USB切断イベントの解除
        /// </summary>
        public void ResetEvent()
        {
            OptApi_ResetEvent();
        }

        /// <summary>
        /// USB切断イベントの取得
        /// </summary>
        /// <returns>0:正常 0以上:異常を表す</returns>
        public UInt32 GetLastError()
        {
            // Unlike the three methods above, this one returns the native status value, as
            // documented in its summary.
            return OptApi_GetLastError();
        }
        #endregion
    }
}
