/*
 * Runs as a tray-only form that keeps a serial port open to a scanner, passes every received byte
 * to an OutputManager, and sends commands back to the device. A ComportStatusChecker polls the
 * port each second and raises portChecker_PortStatus, which opens or closes the port from port
 * presence, DSR, the auto-connect setting and the suspend menu flag; prevIsOpen carries the last
 * seen state between polls. Settings come from RegistryManager at start and are written back
 * whenever they change. Commands arrive three ways: the CommandData setter, a shared-memory block
 * polled by a timer, and an IPC object whose status strings suspend or resume the port. For image
 * capture and firmware update the port is handed over to the WelmeVan.OptoSerial session and given
 * back afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO.MemoryMappedFiles;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Management;

namespace WIME
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Code page passed to OutputManager and shown in the info balloon; 932 when the registry
        /// holds none.
        /// </summary>
        private int codepage;
        private WM outputMessage;
        private ComportStatusChecker portChecker;
        private bool autoConnect;
        /// <summary>
        /// Whether serialPort1 was open at the end of the last port check; the next check compares
        /// against it to tell a newly lost port from one that is still closed.
        /// </summary>
        private bool prevIsOpen;
        private ConversionManager conversionManager;
        private int delay;
        private int keyDelay;
        private bool balloonNotification;
        private bool mivanixOnly;
        /// <summary>
        /// True while a modal dialog opened from the tray menu is showing; a left click on the tray
        /// icon is refused while it is set.
        /// </summary>
        private bool isFormOpen;
        /// <summary>
        /// Set only when no port name is stored, which makes the constructor open the connection
        /// dialog on a first run.
        /// </summary>
        private bool initStartup;
        private bool diagnosticsEnable;
        private OutputManager outputManager;
        private ConnectOption connectOption;

        /// <summary>
        /// Every assignment goes straight to the device through SendCommand, even when the value
        /// equals the previous one; the return code of the send is dropped.
        /// </summary>
        public string CommandData
        {
            get
            {
                return commandData;
            }
            set
            {
                commandData = value;
                SendCommand(commandData);
            }
        }
        private string commandData = "";
        private string fwUpdatePath = "";
        /// <summary>
        /// Polling period, in milliseconds, of the shared-memory timer.
        /// </summary>
        private int smemInterval = 10;
        private Form_Diagnostics formDiag;
        private Form_Command formCmd;
        private Form_ImageCapture formImg;
        private Form_FWDownload formFwDL;

        /// <summary>
        /// Image-capture settings loaded from the registry; passed by reference to the capture form
        /// and read when a shot is taken.
        /// </summary>
        private RegistryManager.ImgCapture regImgCap;
        /// <summary>
        /// Window positions of the child forms, persisted in the registry and restored each time a
        /// form is shown.
        /// </summary>
        public Point pntImgCapture;
        public Point pntFwUpdate;
        public Point pntConnection;
        /// <summary>
        /// Named shared memory through which other processes submit commands: an Int32 character
        /// count at offset 0 followed by the characters from offset 4.
        /// </summary>
        private MemoryMappedFile share_mem;
        private MemoryMappedViewAccessor accessor;
        //画像取得、FW更新時のスキャナSDK
        private WelmeVan.OptoSerial optoSerial;
        /// <summary>
        /// Whether serialPort1 was open before the scanner SDK took the port, so ReqCloseSerialProc
        /// knows whether to reopen it.
        /// </summary>
        private bool optoPrevIsOpen;

        //IPC
        private WelmeVan.IpcStatus _processStatus;
        /// <summary>
        /// Lets an IPC status string be handed to setStateProcess on the UI thread through
        /// BeginInvoke.
        /// </summary>
        private delegate void setStateDelegate(String status);

        /// <summary>
        /// The order below matters: settings are loaded before the port is opened and before
        /// OutputManager is built, and prevIsOpen is seeded before the port checker starts.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            //各クラスのインスタンス生成
            conversionManager = new ConversionManager();
            connectOption = new ConnectOption();
            formDiag = new Form_Diagnostics();
            formDiag.form1 = this;
            formCmd = new Form_Command();
            formCmd.form1 = this;
            regImgCap = new RegistryManager.ImgCapture();
            formImg = new Form_ImageCapture();
            formImg.form1 = this;
            formFwDL = new Form_FWDownload();
            formFwDL.form1 = this;

            // A zero-filled buffer, so a count left in an existing map by an earlier run is not
            // taken as a new request.
            char[] nullBuf = new char[1024];
            {
                // CreateOrOpen attaches to a map of this name when one already exists, so writers
                // that started earlier share the same block.
                share_mem = MemoryMappedFile.CreateOrOpen("WIME_SMAP", 1024, MemoryMappedFileAccess.ReadWrite);
                accessor = share_mem.CreateViewAccessor();
                accessor.WriteArray<char>(0, nullBuf, 0, nullBuf.Length); //NULLキャンセル
            }

            //機能ごとの初期化
            {
                //画面状態初期化
                this.ShowInTaskbar = false;
                // With ShowInTaskbar off and the window minimized, only the tray icon stays
                // visible.
                this.WindowState = FormWindowState.Minimized;
                isFormOpen = false;

            }

            //設定初期化
            LoadConfiguration();
            // Writing back straight after loading stores every default chosen by
            // LoadConfiguration, so the registry holds a full set from then on.
            SaveConfiguration();

            if (diagnosticsEnable == true)
            {
                this.diagnosticsToolStripMenuItem.Visible = true;
            }
            else
            {
                this.diagnosticsToolStripMenuItem.Visible = false;
            }

            //データ受信イベント構成
            this.serialPort1.DataReceived += new SerialDataReceivedEventHandler(serialPort1_DataReceived);

            // Opens at startup only with auto-connect on; when only scanners of the checked kind
            // are allowed, IsMivanixScanner must first match the configured port.
            if ((autoConnect == true) && (serialPort1.IsOpen == false))
            {
                try
                {
                    if ((mivanixOnly == false) || (true == IsMivanixScanner(serialPort1.PortName)))
                    {
                        SerialOpen();
                        NotifyInformation();
                    }
                }
                catch
                {
                    // A failed startup open clears the suspend flag so the port checker keeps
                    // trying, and shows the suspended icon.
                    this.suspendToolStripMenuItem.Checked = false;
                    notifyIcon1.Icon = Properties.Resources.IconWimeSuspend;
                    NotifyError(serialPort1.PortName + "をオープンできませんでした。");
                }
            }

            // Seeds the state that the first port check compares against.
            prevIsOpen = serialPort1.IsOpen;

            portChecker = new ComportStatusChecker();
            portChecker.PortStatus += new ComportStatusChecker.PortStatusEventHandler(portChecker_PortStatus);
            // Polls every 1000 ms; the same interval is used on each Resume.
            portChecker.Start(serialPort1, 1000);

            // Built after LoadConfiguration because it takes delay, key delay, code page and
            // message type as they are at this point; later changes are pushed to it by
            // LaunchFormConfiguration.
            outputManager = new OutputManager(delay, keyDelay, codepage, outputMessage, conversionManager);

            createIpcServer();

            timer_smem.Interval = smemInterval;
            timer_smem.Enabled = true;
            timer_smem.Tick += timerSmem_Tick;

            // First run only: no stored port name, so the connection dialog opens at once.
            if (initStartup == true)
            {
                this.LaunchFormConfiguration();
            }
        }

        //COMポート変換
        private void portChecker_PortStatus(System.Object sender, ComportStatusEventArg e)
        {
            // Runs on each poll. With prevIsOpen true it may close the port; otherwise it may open
            // it when the port exists, auto-connect is on and the port is not suspended. Early
            // returns after a failure leave prevIsOpen and the icon unchanged, so the next poll
            // takes the same branch and tries again.
            DebugLog.Write("[portChecker_PortStatus]+");
            DebugLog.Write("Target port: " + (e.portExist ? "Exist/" : "/") + (prevIsOpen ? "Open" : "Close") + GetSerialPortDsrSignal().ToString("D"));

            if (prevIsOpen == true)
            {
                // A port that was open is closed when the device disappears, or when DSR-based
                // connection is on and DSR is no longer on.
                if (((e.portExist == false) || ((GetSerialPortDsrSignal() != (int)Dsr.DsrOn) && (connectOption.ByDSR == true))))
                {
                    DebugLog.Write(" >TryClose");
                    // Waits half a second before acting on the port.
                    System.Threading.Thread.Sleep(500);

                    try
                    {
                        if (serialPort1.IsOpen == true)
                        {
                            // With DSR-based connection the line is checked again after the wait,
                            // so a DSR that came back on in the meantime keeps the port open.
                            if (connectOption.ByDSR == true)
                            {
                                if (serialPort1.DsrHolding == false)
                                {
                                    DebugLog.Write(" >serialPort1.Close()"); serialPort1.Close();
                                }
                            }
                            else
                            {
                                DebugLog.Write(" >serialPort1.Close()"); serialPort1.Close();
                            }
                        }
                    }
                    catch
                    {
                        DebugLog.Write(" >Fail to close serial port.");
                        // Returns before prevIsOpen is updated, so the next poll still treats the
                        // port as open and tries to close it again.
                        return;
                    }

                    // Decides the message by the port's real state, not by which branch ran: a
                    // port left open by the DSR recheck gets the error balloon.
                    if (serialPort1.IsOpen == true)
                    {
                        NotifyError(serialPort1.PortName + "自動クローズに失敗しました。");
                    }
                    else
                    {
                        NotifyPortClosed();
                    }
                }
            }
            else if ((e.portExist == true) && (autoConnect == true) && (this.suspendToolStripMenuItem.Checked == false))
            {
                // Reached when the port was closed at the last poll, including after a CTS change
                // closed it, so auto-connect reopens it here.
                DebugLog.Write(" >TryOpen");
                System.Threading.Thread.Sleep(500);
                try
                {
                    // When only scanners of the checked kind are allowed and the device does not
                    // match, no open is attempted and the port stays closed.
                    if ((mivanixOnly == false) || (true == IsMivanixScanner(serialPort1.PortName)))
                    {
                        DebugLog.Write(" >serialPort1.Open()");
                        this.SerialOpen();
                    }
                    if (serialPort1.IsOpen == true)
                    {
                        // Drains bytes that may already be waiting in the receive buffer before
                        // any further DataReceived event.
                        ReadAndOut();
                        NotifyInformation();
                    }
                }
                catch
                {
                    // An exception after a successful open, for example from ReadAndOut or the
                    // balloon, is ignored and the handler goes on to update the icon.
                    if (serialPort1.IsOpen == false)
                    {
                        DebugLog.Write(" >Fail to open serial port");
                        NotifyError(serialPort1.PortName + "自動オープンに失敗しました。");
                        return;
                    }
                }
            }

            // Icon and prevIsOpen follow the port's actual state, whatever the branches above did.
            if (serialPort1.IsOpen == true)
            {
                this.notifyIcon1.Icon = Properties.Resources.IconWime;
            }
            else
            {
                this.notifyIcon1.Icon = Properties.Resources.IconWimeSuspend;
            }
            prevIsOpen = serialPort1.IsOpen;

            DebugLog.Write("[portChecker_PortStatus]-");
        }

        /// <summary>
        /// Returns true if any Plug and Play device whose name holds "(portName)", as in
        /// "USB Serial Device (COM3)", has a DeviceID containing "VID_065A". The parentheses keep
        /// "COM1" from matching a name holding "COM10". The query's objects are disposed at once,
        /// since the port checker calls this every second.
        /// </summary>
        private bool IsMivanixScanner(string portName)
        {
            using (var devices = new ManagementClass("Win32_PnPEntity"))
            using (var ports = devices.GetInstances())
            {
                foreach (var port in ports)
                {
                    using (port)
                    {
                        var name = port.GetPropertyValue("Name");
                        if ((name != null) && (true == name.ToString().Contains("(" + portName + ")")))
                        {
                            if (true == port.GetPropertyValue("DeviceID").ToString().Contains("VID_065A"))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        private void Form1_Load(object sender, System.EventArgs e)
        { 
            //アプリ初回起動時用
            this.Hide();
        }

        //出力処理
        private bool ReadAndOut()
        {
            // Reads every byte waiting on the port and hands it to OutputManager. Returns true
            // when at least one chunk was passed on. Errors show a balloon and the loop goes on
            // while the port stays open.
            int len = 0;
            int iIdx = 0;
            bool boIsDataArrived = false;

            OutputToActive outActive = new OutputToActive(delay, keyDelay);

            if (serialPort1.IsOpen == true)
            {
                // Bytes that arrive while a chunk is being handled are picked up by the next pass,
                // so the loop ends only when the buffer is empty or the port closes.
                while ((serialPort1.BytesToRead != 0))
                {

                    try
                    {
                        // n文字取得します
                        len = serialPort1.BytesToRead;
                        byte[] buf = new byte[len];
                        iIdx = 0;
                        // Read may return fewer bytes than asked for, so it is repeated until the
                        // whole count is gathered; for 10 waiting bytes, reads of 6 and then 4
                        // fill the buffer.
                        while (iIdx < len)
                        {
                            int iRcvLen = serialPort1.Read(buf, iIdx, len - iIdx);
                            iIdx += iRcvLen;
                        }
                        if (len > 0)
                        {
                            boIsDataArrived = true;
                            // Each chunk goes to OutputManager in arrival order.
                            outputManager.Put(buf);
                        }

                    }
                    catch
                    {
                        NotifyError("出力中にエラーが発生しました。");
                    }

                    // Stops when the port closed during the read, for example through a CTS
                    // change, since BytesToRead cannot be read on a closed port.
                    if (serialPort1.IsOpen == false)
                    {
                        break;
                    }
                }
            }
            return boIsDataArrived;
        }

        //通信割り込み
        private void serialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
          // SerialPort raises DataReceived on a secondary thread, not the UI thread.
          ReadAndOut();
        }

        private void notifyIcon1_Click(object sender, System.EventArgs e)
        {

        }

        //コンフィグダイアログ起動
        private void LaunchFormConfiguration()
        {
            //設定画面オープン前状態保持
            bool prevState = serialPort1.IsOpen;

            //アプリ間制御スレッド停止
            portChecker.Suspend();

            //設定画面オープン制御
            Form_Connection fcon = new Form_Connection(serialPort1, codepage, outputMessage, autoConnect, conversionManager, delay, keyDelay, mivanixOnly);
            // Runs the connection dialog modally with the port checker suspended, so it neither
            // opens nor closes the port meanwhile. On OK the new settings are copied to this form
            // and to OutputManager, saved, and the port is reopened when needed; other results
            // only show a balloon. The checker always resumes at the end.
            isFormOpen = true;

            // Disables the tray menu so no second dialog or quit can start while this one is open.
            EnableToolStripMenu(false);


            fcon.WindowPos = pntConnection;
            // Blocks until the dialog closes; its window position is kept only on OK.
            fcon.ShowDialog();

            EnableToolStripMenu(true);


            //OKが押されて戻ってきた場合設定内容更新
            ErrorCode ec = fcon.GetLastError();
            // Canceled does nothing; every other result other than OK shows its own error balloon.
            switch (ec)
            {
                case ErrorCode.OK:
                    // Each value goes to both this form and OutputManager, since OutputManager
                    // holds its own copies.
                    this.codepage = outputManager.CodePage = fcon.CodePage;
                    this.outputMessage = outputManager.MessageType = fcon.OutputMessage;
                    this.autoConnect = fcon.AutoConnection;
                    this.mivanixOnly = fcon.IsMivanixOnly;
                    this.delay = outputManager.Delay = fcon.Delay;
                    this.keyDelay = outputManager.KeyDelay = fcon.KeyDelay;
                    // Copies the edited conversion table into both managers rather than replacing
                    // the objects.
                    this.conversionManager.Set(fcon.ConversionManager);
                    this.outputManager.ConversionManager.Set(fcon.ConversionManager);
                    this.pntConnection = fcon.WindowPos;
                    // Saved before the reopen, so settings persist even if the port then fails to
                    // open.
                    this.SaveConfiguration();

                    this.outputManager.CodePage = fcon.CodePage;

                    //新しい設定を反映させる
                    //AutoConnect連動であり、アプリによる最終操作がOpenなら再Openできることを伝える
                    if ((autoConnect == true) && (suspendToolStripMenuItem.Checked == false) || prevState)
                    {
                        // Reopens when auto-connect is on and the port is not suspended, or when
                        // it was open before the dialog. Closing first means Open runs with
                        // whatever settings serialPort1 holds now.
                        try
                        {
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Close();
                            }
                            this.SerialOpen();
                            NotifyInformation();
                        }
                        catch
                        {
                            this.NotifyError(this.serialPort1.PortName + "をオープンできません。");
                        }
                    }
                    break;

                case ErrorCode.DeviceNameInvalid:
                    this.NotifyError("設定に失敗しました。" + Environment.NewLine + "COMポート名が不正です。");
                    break;

                case ErrorCode.IoCloseError:
                case ErrorCode.IoOpenError:
                    this.NotifyError("設定に失敗しました。" + Environment.NewLine + "COMポートをオープンできませんでした。");
                    break;

                case ErrorCode.CodepageInvalid:
                    this.NotifyError("設定に失敗しました。" + Environment.NewLine + "コードページ設定が不正です。");
                    break;

                case ErrorCode.MessageTypeInvalid:
                    this.NotifyError("設定に失敗しました。" + Environment.NewLine + "メッセージタイプが不正です。");
                    break;

                // Cancel leaves port, settings and registry as they were.
                case ErrorCode.Canceled:
                    break;

                case ErrorCode.Unknown:
                default:
                    this.NotifyError("設定に失敗しました。" + Environment.NewLine + "不明なエラーが発生しました。");
                    break;
            }

            //トレイアイコン更新
            if (serialPort1.IsOpen == true)
            {
                this.notifyIcon1.Icon = Properties.Resources.IconWime;
            }
            else
            {
                this.notifyIcon1.Icon = Properties.Resources.IconWimeSuspend;
            }

            //処理終了
            fcon.Dispose();

            //メインスレッド再開
            portChecker.Resume(serialPort1, 1000);
            // Cleared after the port checker resumes, so a tray click is refused until the dialog
            // has been fully torn down.
            isFormOpen = false;
        }

        //クリックイベント
        private void notifyIcon1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A left click clears the suspend flag and opens the port if it is closed; the result
            // is shown as a balloon and an icon.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (isFormOpen == false)
                {
                    //Openを試みる
                    this.suspendToolStripMenuItem.Checked = false;
                    // Skips the open when the last poll saw the port open, even if it has closed
                    // since; the balloon then still reports the real state.
                    if (prevIsOpen == false && serialPort1.IsOpen == false)
                    {
                        try
                        {
                            this.SerialOpen();
                        }
                        catch
                        {
                        }
                    }
                    if (serialPort1.IsOpen == true)
                    {
                        NotifyInformation();
                        notifyIcon1.Icon = Properties.Resources.IconWime;
                    }
                    else
                    {
                        NotifyError(this.serialPort1.PortName + "をオープンできません。");
                        notifyIcon1.Icon = Properties.Resources.IconWimeSuspend;
                    }
                }
                else
                {
                    // Refused while a modal dialog is open, to keep the port untouched under the
                    // dialog.
                    NotifyError("ダイアログが開いているため、クリックは無効です。");
                }
            }
        }

        private void NotifyInformation()
        {
            // Shows the current connection settings, only when balloons are on.
            if (balloonNotification == true)
            {
                string str;
                // The message type appears with a WM_ prefix, for example WM.CHAR gives "Message=
                // WM_CHAR"; clipboard output is shown without it.
                if (outputMessage != WM.CLIPBOARD)
                {
                    str = "Port= " + serialPort1.PortName + Environment.NewLine
                        + "CP= " + this.codepage + Environment.NewLine
                        + "Message= WM_" + this.outputMessage.ToString() + Environment.NewLine
                        + "AutoConnection= " + (autoConnect ? "ON" : "OFF") + Environment.NewLine
                        + "Delay= " + delay.ToString() + ", " + keyDelay.ToString();
                }
                else
                {
                    str = "Port= " + serialPort1.PortName + Environment.NewLine
                        + "CP= " + this.codepage + Environment.NewLine
                        + "Message= CLIPBOARD" + Environment.NewLine
                        + "AutoConnection= " + (autoConnect ? "ON" : "OFF") + Environment.NewLine
                        + "Delay= " + delay.ToString() + ", " + keyDelay.ToString();
                }
                // 300 is the balloon timeout in milliseconds.
                notifyIcon1.ShowBalloonTip(300, "WIME Info", str, ToolTipIcon.Info);
            }
        }

        private void NotifyPortClosed()
        {
            // Port-closed notice, shown only when balloons are on.
            if (balloonNotification == true)
            {
                notifyIcon1.ShowBalloonTip(300, "WIME Info", serialPort1.PortName + "が切断されました。", ToolTipIcon.Info);
            }
        }

        private void NotifyError(string text)
        {
            // Errors also depend on the balloon setting, so with balloons off they are not shown
            // at all.
            if (balloonNotification == true)
            {
                notifyIcon1.ShowBalloonTip(300, "WIME Error", text, ToolTipIcon.Error);
            }
        }

        //コンフィグ保存
        private void SaveConfiguration()
        {
            {
                // Writes every setting, the port parameters and the three stored window positions.
                RegistryManager.PortName.Set(serialPort1.PortName);
                RegistryManager.PortBaudrate.Set(serialPort1.BaudRate);
                RegistryManager.PortDataBits.Set(serialPort1.DataBits);
                RegistryManager.PortParity.Set((int)serialPort1.Parity);
                RegistryManager.PortStopBits.Set((int)serialPort1.StopBits);

                RegistryManager.Codepage.Set(codepage);
                RegistryManager.MessageType.Set((int)outputMessage);
                RegistryManager.AutoConnection.Set(autoConnect);
                RegistryManager.Delay.Set(delay);
                RegistryManager.KeyDelay.Set(keyDelay);
                RegistryManager.BalloonNotification.Set(balloonNotification);
                RegistryManager.MivanixScannerOnly.Set(mivanixOnly);
                RegistryManager.CharacterConversion.Set(conversionManager.ToByteArray());
                RegistryManager.ConnectOption.Set(connectOption.Value);
                RegistryManager.SMemInterval.Set(smemInterval);
                RegistryManager.DiagnosticsEnable.Set(diagnosticsEnable);
                RegistryManager.ImgCaptureConf.Set(regImgCap);
                RegistryManager.FWUpdatePath.Set(fwUpdatePath);
                RegistryManager.PointImgCapture.Set(pntImgCapture);
                RegistryManager.PointFwUpdate.Set(pntFwUpdate);
                RegistryManager.PointConnection.Set(pntConnection);
            }
        }

        public void SaveConfigImgCapture()
        {
            // Writes only the image-capture settings and window position. The position is read
            // from the form while it exists; once it is disposed, the last known position is
            // written.
            if (this.formImg.IsDisposed != true)
            {
                pntImgCapture = formImg.WindowPos;
            }
            RegistryManager.ImgCaptureConf.Set(regImgCap);
            RegistryManager.PointImgCapture.Set(pntImgCapture);
        }

        public void SaveConfigFwDownload()
        {
            // Takes the position and file path from the form while it exists; after disposal the
            // last known values are saved.
            if (this.formFwDL.IsDisposed != true)
            {
                pntFwUpdate = formFwDL.WindowPos;
                fwUpdatePath = formFwDL.FwFilePath;
            }
            RegistryManager.FWUpdatePath.Set(fwUpdatePath);
            RegistryManager.PointFwUpdate.Set(pntFwUpdate);
        }

        //コンフィグ復元
        private void LoadConfiguration()
        {
            {
                // Each setting falls back to a default when its registry read fails, and several
                // are also checked for range.
                string str = "";
                int integer = 0;
                byte[] value;

                //ポート設定取得
                if (RegistryManager.PortName.Get(ref str) == true)
                {
                    if (str.Length > 0)
                    {
                        // An empty stored name falls back to COM1 without counting as a first run.
                        this.serialPort1.PortName = str;
                    }
                    else
                    {
                        this.serialPort1.PortName = "COM1";
                    }
                }
                else
                {
                    // A missing port-name entry is taken as a first run.
                    this.serialPort1.PortName = "COM1";
                    this.initStartup = true;
                }

                if (RegistryManager.PortDataBits.Get(ref integer) == true)
                {
                    // Only 7 or 8 data bits are kept; a stored 5 gives 8.
                    if ((integer == 7) || (integer == 8))
                    {
                        serialPort1.DataBits = integer;
                    }
                    else
                    {
                        serialPort1.DataBits = 8;
                    }
                }
                else
                {
                    serialPort1.DataBits = 8;
                }

                if (RegistryManager.PortBaudrate.Get(ref integer) == true)
                {
                    // The baud rate is taken as stored, with no range check.
                    serialPort1.BaudRate = integer;
                }
                else
                {
                    serialPort1.BaudRate = 9600;
                }

                if (RegistryManager.PortParity.Get(ref integer) == true)
                {
                    Parity p = (Parity)integer;
                    // Mark and Space are not allowed: a stored 3 (Mark) falls back to None.
                    if ((p == Parity.Even) || (p == Parity.None) || (p == Parity.Odd))
                    {
                        this.serialPort1.Parity = p;
                    }
                    else
                    {
                        this.serialPort1.Parity = Parity.None;
                    }
                }
                else
                {
                    this.serialPort1.Parity = Parity.None;
                }

                if (RegistryManager.PortStopBits.Get(ref integer) == true)
                {
                    StopBits s = (StopBits)integer;
                    // SerialPort rejects StopBits.None, so a stored 0 falls back to One.
                    if ((s == StopBits.One) || (s == StopBits.Two))
                    {
                        this.serialPort1.StopBits = s;
                    }
                    else
                    {
                        this.serialPort1.StopBits = StopBits.One;
                    }

                }
                else
                {
                    this.serialPort1.StopBits = StopBits.One;
                }

                {
                    // The code page is read straight into the field and replaced by 932 only when
                    // the read fails.
                    if (RegistryManager.Codepage.Get(ref codepage) == false)
                    {
                        this.codepage = 932;
                    }
                }

                //キー送信モード
                if (RegistryManager.MessageType.Get(ref integer) == true)
                {
                    // Only CHAR, IME_CHAR and CLIPBOARD are kept; any other number falls back to
                    // CHAR.
                    switch (integer)
                    {
                        case (int)WM.CHAR: //https://msdn.microsoft.com/en-us/library/windows/desktop/dd375731(v=vs.85).aspx
                        case (int)WM.IME_CHAR:
                        case (int)WM.CLIPBOARD:
                            outputMessage = (WM)integer;
                            break;
                        default:
                            this.outputMessage = WM.CHAR;
                            break;
                    }
                }
                else
                {
                    this.outputMessage = WM.CHAR;
                }

                //自動接続
                if (RegistryManager.AutoConnection.Get(ref autoConnect) == false)
                {
                    // Auto-connect defaults to on.
                    this.autoConnect = true;
                }

                //ディレイ
                if (RegistryManager.Delay.Get(ref delay) == false)
                {
                    this.delay = 0;
                }

                //キーディレイ
                if (RegistryManager.KeyDelay.Get(ref keyDelay) == false)
                {
                    // Default key delay is 50 and the default delay is 0.
                    this.keyDelay = 50;
                }

                //バルーン通知
                if (RegistryManager.BalloonNotification.Get(ref balloonNotification) == false)
                {
                    this.balloonNotification = false;
                }
                //オプティコンスキャナのみ許容
                if (RegistryManager.MivanixScannerOnly.Get(ref mivanixOnly) == false)
                {
                    // By default only scanners that pass IsMivanixScanner are opened.
                    this.mivanixOnly = true;
                }

                //SMEM監視間隔
                if (RegistryManager.SMemInterval.Get(ref smemInterval) == false)
                {
                    this.smemInterval = 10;
                }

                if (RegistryManager.DiagnosticsEnable.Get(ref diagnosticsEnable) == false)
                {
                    diagnosticsEnable = false;
                }

                //文字コード変換
                value = new byte[conversionManager.Length];
                // The buffer is sized to the conversion table's length before the read; on failure
                // the table gets its defaults.
                if (RegistryManager.CharacterConversion.Get(ref value))
                {
                    conversionManager.FromByteArray(value);
                }
                else
                {
                    conversionManager.SetDefault();
                }

                //接続オプション
                if (RegistryManager.ConnectOption.Get(ref integer) == true)
                {
                    // The stored option value is used as is; without one the options are
                    // initialized.
                    connectOption.Value = integer;
                }
                else
                {
                    connectOption.Initialize();
                }

                // These reads have no fallback: their return values are not checked, and the
                // fields keep whatever Get leaves in them.
                RegistryManager.ImgCaptureConf.Get(ref regImgCap);
                RegistryManager.FWUpdatePath.Get(ref fwUpdatePath);

                //表示窓デフォルト値
                RegistryManager.PointImgCapture.Get(ref pntImgCapture);
                RegistryManager.PointFwUpdate.Get(ref pntFwUpdate);
                RegistryManager.PointConnection.Get(ref pntConnection);
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The port checker stops first so it cannot reopen the port during shutdown.
            portChecker.Abort();
            outputManager.Finish();
            // The timer stops before the accessor is disposed, since each tick reads the accessor.
            timer_smem.Enabled = false;
            timer_smem.Tick -= timerSmem_Tick;

            accessor.Dispose();
            share_mem.Dispose();

            // Closing failures are reported in a message box whatever the balloon setting.
            if (serialPort1.IsOpen)
            {
                try
                {
                    this.serialPort1.Close();
                }
                catch
                {
                    MessageBox.Show(serialPort1.PortName + "切断に失敗しました。" + Environment.NewLine
                        + "コードリーダを接続しなおしてください。" + Environment.NewLine
                        + "解決しない場合はPCを再起動してください。", "WIME", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void quitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Hides the tray icon before exit so it does not stay in the notification area.
            notifyIcon1.Visible = false;
            Application.Exit();
        }

        private void connectToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            LaunchFormConfiguration();
        }

        private void versionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Form_About formAbout = new Form_About();
            // The About box is modal and handled like the connection dialog: tray clicks refused
            // and menu disabled until it closes.
            isFormOpen = true;
            EnableToolStripMenu(false);
            formAbout.ShowDialog();
            EnableToolStripMenu(true);
            formAbout.Dispose();
            isFormOpen = false;
        }

        private void diagnosticsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // A closed modeless form is disposed, so a new one is built and linked back to this
            // form; an open one is just shown and brought to front.
            if (formDiag.IsDisposed == true)
            {
                formDiag = new Form_Diagnostics();
                formDiag.form1 = this;

            }
            formDiag.Show();
            formDiag.Activate();
        }

        private void commandToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Same reuse rule as the diagnostics form.
            if (formCmd.IsDisposed == true)
            {
                formCmd = new Form_Command();
                formCmd.form1 = this;

            }
            formCmd.Show();
            formCmd.Activate();
        }

        private void suspendToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Checked means suspended: a click on a checked item opens the port to resume, and on
            // an unchecked item closes it to suspend.
            if (suspendToolStripMenuItem.Checked == true)
            {
                try
                {
                    if (serialPort1.IsOpen == false)
                    {
                        this.SerialOpen();
                    }
                }
                catch
                {
                }
                if (serialPort1.IsOpen == true)
                {
                    NotifyInformation();
                }
                else
                {
                    NotifyError(serialPort1.PortName + Environment.NewLine + "再開に失敗しました。");
                }
            }
            else
            {
                try
                {
                    if (serialPort1.IsOpen == true)
                    {
                        serialPort1.Close();
                    }
                }
                catch
                {
                }
                if (serialPort1.IsOpen == false)
                {
                    NotifyPortClosed();
                }
                else
                {
                    NotifyError(serialPort1.PortName + Environment.NewLine + "一時停止に失敗しました。");
                }
            }
            // The flag flips whether or not the open or close succeeded.
            suspendToolStripMenuItem.Checked = !suspendToolStripMenuItem.Checked;
        }

        private void EnableToolStripMenu(bool value)
        {
            // Turns the tray menu items on or off as a group; the diagnostics item is not among
            // them.
            this.versionToolStripMenuItem.Enabled = value;
            this.connectToolStripMenuItem.Enabled = value;
            this.suspendToolStripMenuItem.Enabled = value;
            this.commandToolStripMenuItem.Enabled = value;
            this.othersToolStripMenuItem.Enabled = value;
            this.quitToolStripMenuItem.Enabled = value;
        }

        private int GetSerialPortDsrSignal()
        {
            // Three states: on or off while the port is open, Unknown when it is closed or reading
            // the line throws.
            try
            {
                if (serialPort1.IsOpen)
                {
                    return serialPort1.DsrHolding ? (int)Dsr.DsrOn : (int)Dsr.DsrOff;
                }
                else
                {
                    return (int)Dsr.Unknown;
                }
            }
            catch
            {
                return (int)Dsr.Unknown;
            }
        }


        private void serialPort1_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            // A CTS change closes the port; the next port check then sees it closed and may reopen
            // it. DSR changes are left to the port check. Errors are ignored.
            try
            {
                SerialPinChange eventType = e.EventType;
                switch (eventType)
                {
                    case SerialPinChange.DsrChanged:
                        break;
                    case SerialPinChange.CtsChanged:

                        if (serialPort1.IsOpen == true)
                        {
                            serialPort1.Close();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

        }

        private int SendCommand(string command)
        {
            // Returns 0 when the command was written, -1 when the port is closed, -2 when writing
            // failed. The write is bounded by the one-second WriteTimeout set in SerialOpen.
            int iRes = -1;
            if (this.serialPort1.IsOpen == true)
            {
                try
                {
                    serialPort1.Write(WelmeVan.UniversalCommand.Get(command));
                    iRes = 0;
                }

                catch (Exception e)
                {
                    NotifyError(e.Message);

                    //切断された
                    suspendToolStripMenuItem.Checked = false;
                    // A failed write clears the suspend flag, so the port checker may reopen the
                    // port.
                    iRes = -2;
                }
            }

            return iRes;
        }

        //外部求めに応じて状態取得
        public bool IsSuspended()
        {
            // True means the port is suspended.
            return suspendToolStripMenuItem.Checked;
        }

        /// <summary>
        /// The stored image property is set on the scanner and a shot requested; the result comes
        /// back to WndProc as WM_CNTUP. A continuous capture keeps the session open between shots.
        /// </summary>
        public void ReqImgCapture()
        {
            // Can throw InvalidOperationException when the SDK cannot be loaded or the port cannot
            // be opened; a session left from an earlier shot is reused.
            OpenOptoSerial();
            // The stored timeout is in seconds and the SDK takes milliseconds: 5 becomes 5000. If
            // either call fails, the form gets a null image; Open is not followed by a shot when
            // setting the property fails.
            if ((optoSerial.SetImageProperty(ref regImgCap.imgProp) != 0)
                || (optoSerial.ManualShootImage(Handle, WelmeVan.OptoSerial.WM_CNTUP, (WelmeVan.OptApi_ShootTriggerType)regImgCap.triggerType, regImgCap.triggerTimeout * 1000) != 0))
            {
                formImg.SetImage(null);
            }
        }

        /// <summary>
        /// DownloadProc blocks until the update ends, so it runs off the UI thread; its progress
        /// comes to WndProc as WM_DLCNT.
        /// </summary>
        public void ReqFwDownload()
        {
            OpenOptoSerial();
            // Copies the session, window handle and path into locals so the worker thread does not
            // read form members; a control's Handle should only be read on the UI thread.
            WelmeVan.OptoSerial opto = optoSerial;
            IntPtr handle = Handle;
            string path = formFwDL.FwFilePath;
            Thread thread = new Thread(() =>
            {
                uint ret;
                try
                {
                    ret = opto.DownloadProc(handle, WelmeVan.OptoSerial.WM_DLCNT, path, 0);
                }
                catch (Exception)
                {
                    // An exception counts as a failed update, the same as a nonzero return.
                    ret = 1;
                }
                // Ending the session, reopening the port and showing the result happen back on the
                // UI thread.
                this.BeginInvoke(new Action(() =>
                {
                    ReqCloseSerialProc();
                    formFwDL.SetMessageBox(ret, (ret == 0) ? Properties.Resources.String_SucceedFwUpdate : Properties.Resources.String_FailedToFwUpdate);
                }));
            });
            // A background thread does not keep the process alive on exit.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Ends the scanner SDK's session and gives the port back to serialPort1, reopened if it
        /// was open before.
        /// </summary>
        public void ReqCloseSerialProc()
        {
            // Safe to call more than once: without a session it does nothing.
            if (optoSerial == null)
            {
                return;
            }
            optoSerial.Close();
            optoSerial.Delete();
            optoSerial = null;

            // Reopens only when the SDK took over an open port; a port that was closed stays
            // closed.
            if ((optoPrevIsOpen == true) && (serialPort1.IsOpen == false))
            {
                try
                {
                    this.SerialOpen();
                }
                catch
                {
                    NotifyError(serialPort1.PortName + "をオープンできません。");
                }
            }
            // The port checker always resumes here, matching the Suspend in OpenOptoSerial.
            portChecker.Resume(serialPort1, 1000);
        }

        /// <summary>
        /// The scanner's SDK opens the port itself, so serialPort1 is closed (and the port checker
        /// paused) and the SDK's session is opened on the same port number with serialPort1's
        /// settings.
        /// </summary>
        private void OpenOptoSerial()
        {
            // An existing session is reused, so a second capture does not suspend the checker or
            // record the port state again.
            if (optoSerial != null)
            {
                return;
            }
            try
            {
                optoSerial = new WelmeVan.OptoSerial();
            }
            catch (Exception)
            {
                // A failure to construct the SDK object becomes an InvalidOperationException
                // carrying the resource message.
                throw new InvalidOperationException(Properties.Resources.String_FailedToLoadDLL);
            }

            // The checker is suspended before the port is closed, so it cannot see the closed port
            // and reopen it under the SDK.
            portChecker.Suspend();
            // Remembered so ReqCloseSerialProc knows whether to reopen the port.
            optoPrevIsOpen = serialPort1.IsOpen;
            if (serialPort1.IsOpen == true)
            {
                serialPort1.Close();
            }

            // The number after "COM" in the port's name: COM3 gives 3, a name without one 0.
            String comPortName = optoSerial.GetComPortName(serialPort1.PortName);
            // Open is attempted only when Create succeeds; either failure undoes the takeover
            // through ReqCloseSerialProc before the exception is thrown.
            if ((optoSerial.Create() != 0)
                || (optoSerial.Open((comPortName.Length > 3) ? WelmeVan.Union.ToInt(comPortName.Substring(3)) : 0, serialPort1.BaudRate, serialPort1.DataBits, (int)serialPort1.Parity, (int)serialPort1.StopBits, (int)WelmeVan.OptApi_FlowCtrl.None, true) != 0))
            {
                ReqCloseSerialProc();
                throw new InvalidOperationException(Properties.Resources.String_FailedToConnect);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Messages the SDK posts to this window's handle; all other messages pass straight on.
            switch (m.Msg)
            {
                case WelmeVan.OptoSerial.WM_CNTUP:
                    // wParam 0: the image is ready; otherwise the capture failed or timed out.
                    Image image = (m.WParam == IntPtr.Zero) ? GetCapturedImage() : null;
                    // When the capture form has been closed, the result is dropped and the session
                    // ended, giving the port back.
                    if (formImg.IsDisposed == true)
                    {
                        ReqCloseSerialProc();
                    }
                    else
                    {
                        formImg.SetImage(image);
                    }
                    break;
                case WelmeVan.OptoSerial.WM_DLCNT:
                    // Progress values from the SDK go to the update form as they stand.
                    formFwDL.SetProgressBar(m.WParam.ToInt32(), m.LParam.ToInt32());
                    break;
            }
            // Every message, the SDK ones included, still reaches the base handler.
            base.WndProc(ref m);
        }

        /// <summary>
        /// The captured image, or null when it can't be read.
        /// </summary>
        private Image GetCapturedImage()
        {
            try
            {
                // Asks the SDK for the image size and allocates a buffer of exactly that length.
                byte[] data = new byte[optoSerial.GetImageSize()];
                // The library writes straight into the pinned array.
                GCHandle pinned = GCHandle.Alloc(data, GCHandleType.Pinned);
                try
                {
                    // A nonzero return means the data could not be read; the handle is freed in
                    // finally either way.
                    if (optoSerial.GetCapturedData(pinned.AddrOfPinnedObject(), (uint)data.Length) != 0)
                    {
                        return null;
                    }
                }
                finally
                {
                    pinned.Free();
                }
                // The stream stays open for the image's lifetime, as Image.FromStream needs.
                return Image.FromStream(new MemoryStream(data));
            }
            catch (Exception)
            {
                // Any failure, in the SDK calls or in decoding the bytes, gives null.
                return null;
            }
        }

        public void SetSuspend(bool enable)
        {
            // Clicks the menu item only when the state differs, so asking twice for the same state
            // does not flip it back.
            if (IsSuspended() != enable)
            {
                suspendToolStripMenuItem.PerformClick();
            }
        }

        private void timerSmem_Tick(Object sender, EventArgs e)
        {
            {
                // The count at offset 0 is the writer's request flag; zero means nothing is
                // waiting.
                int nchar = accessor.ReadInt32(0);
                // Caps the count at 1024 characters: a stored 5000 reads 1024. A negative count
                // fails the next test and nothing is read.
                nchar = Math.Min(nchar, 1024);

                //プロセスからリクエストあり
                if (nchar > 0)
                {
                    // For a count of 3, three characters are read from offset 4 and those same
                    // three are then zeroed.
                    char[] cmdBuf = new char[nchar];
                    char[] nullBuf = new char[nchar];
                    accessor.ReadArray<char>(4, cmdBuf, 0, cmdBuf.Length);
                    string raw = new string(cmdBuf);
                    for (int i=0; i<cmdBuf.Length; i++)
                    {
                        nullBuf[i] = '\0';
                    }
                    accessor.WriteArray<char>(4, nullBuf, 0, nullBuf.Length); //NULLキャンセル
                    // Resetting the count tells the writer the request was taken and stops the
                    // next tick from sending it again.
                    accessor.Write(0, 0); //NCharを0

                    // Runs on the UI thread, as a Windows Forms timer tick does; the result code
                    // is not checked.
                    SendCommand(raw);
                }
            }
        }

        private void SerialOpen()
        {
            // Open throws on failure, and every caller catches it.
            this.serialPort1.Open();
            this.serialPort1.WriteTimeout = 1000;
            // Without handshaking, RTS and DTR are raised once the port is open.
            if (serialPort1.Handshake == Handshake.None)
            {
                this.serialPort1.RtsEnable = true;
                this.serialPort1.DtrEnable = true;
            }
        }

        private void imgCaptureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same reuse rule as the other modeless forms; settings and position are passed in
            // each time it is shown.
            if (formImg.IsDisposed == true)
            {
                formImg = new Form_ImageCapture();
                formImg.form1 = this;

            }
            formImg.WindowPos = pntImgCapture;
            // Passes the stored capture settings by reference to the form before it is shown.
            formImg.SetRegImgCapture(ref regImgCap);
            formImg.Show();

        }

        private void fwUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (formFwDL.IsDisposed == true)
            {
                formFwDL = new Form_FWDownload();
                formFwDL.form1 = this;

            }
            // Restores the last window position and firmware file path each time the form is
            // shown.
            formFwDL.WindowPos = pntFwUpdate;
            formFwDL.FwFilePath = fwUpdatePath;
            formFwDL.Show();
        }

        private void createIpcServer()
        {
            // The IPC channel is named after the product name, so a second running instance fails
            // to register the same channel name.
            // Security is asked for wherever the channel supports it (as on .NET Framework).
            IpcServerChannel channel = new IpcServerChannel(Application.ProductName);
            ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);

            // This object is the one that remote clients reach; its status events arrive at
            // procStatusEvent.
            _processStatus = new WelmeVan.IpcStatus();
            _processStatus.OnStatusEvent += new WelmeVan.IpcStatus.CallEventHandler(procStatusEvent);
            // Published under the URI from the resources, on the channel registered above.
            System.Runtime.Remoting.RemotingServices.Marshal(_processStatus, WIME.Properties.Resources.String_ObjUri, typeof(WelmeVan.IpcStatus));
        }

        private void procStatusEvent(WelmeVan.IpcStatus.StatusEventArgs e)
        {
            // Status events come on a remoting thread, so non-null states are queued to the UI
            // thread; null is ignored.
            if (e.getState() != null)
            {
                this.BeginInvoke(new setStateDelegate(setStateProcess), e.getState());
            }
        }

        private void setStateProcess(String status)
        {
            // "0" suspends the port and "1" resumes it; any other string is ignored.
            switch (status)
            {
                case "0":
                    SetSuspend(true);
                    break;
                case "1":
                    SetSuspend(false);
                    break;
            }
        }
    }
}
