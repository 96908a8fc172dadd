/*
 * Runs image capture through form1 and puts the results on the clipboard, with a second dialog for
 * image properties. The Capture button disables the controls and calls form1.ReqImgCapture; form1
 * later calls SetImage, which shows the image and arms the timer. The single tick then either
 * starts the next capture in continuous mode or re-enables the controls, calls
 * form1.ReqCloseSerialProc and outputs the image. Option changes go straight into regImgCap, which
 * must be supplied through SetRegImgCapture before the form loads, and FormClosing asks form1 to
 * save them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace WIME
{
    /// <summary>
    /// Imageキャプチャのオプションを設定するクラス
    /// </summary>
    public partial class Form_ImageCapture : Form
    {
        /// <summary>
        /// Form
        /// </summary>
        public Form1 form1;
        /// <summary>
        /// Registry
        /// </summary>
        RegistryManager.ImgCapture regImgCap;
        /// <summary>
        /// 表示座標
        /// </summary>
        private Point windowPos;
        /// <summary>
        /// 出力イメージをUIに表示するときに使用(これは静的なメンバ)
        /// </summary>
        private static Image imgOutput;
        /// <summary>
        /// Whether the last SetImage brought an image, not a cancel.
        /// </summary>
        private bool imageReceived;

        /// <summary>
        /// The owner sets this before showing the form and can read it back after FormClosing
        /// stores the final position.
        /// </summary>
        public Point WindowPos
        {
            get { return windowPos; }
            set { windowPos = value; }
        }

        /// <summary>
        /// トリガー種別選択のコンボボックのリスト
        /// </summary>
        private string[] refTriggerType = new string[]
        {
            Properties.Resources.String_AutoShooting,
            Properties.Resources.String_TriggerShoot
        };
        /// <summary>
        /// サンプリング選択のコンボボックのリスト
        /// </summary>
        private string[] refDestType = new string[]
        {
            "CLIPBOARD"
        };

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Form_ImageCapture()
        {

            InitializeComponent();

        }

        /// <summary>
        /// フォーカスを移らないようにする
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Load reads regImgCap, so this must be called before the form is shown.
        /// </summary>
        public void SetRegImgCapture(ref RegistryManager.ImgCapture imgCap)
        {
            regImgCap = imgCap;
        }

        public void CancelMessage()
        {
            // With continuous mode unchecked (CheckedChanged copies this into regImgCap.contImg),
            // the tick that follows a cancelled capture re-enables the controls instead of
            // starting another capture.
            MessageBox.Show(Properties.Resources.String_CancelMessage,
            "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            checkBoxContinue.Checked = false;
        }

        #region フォームイベント
        /// <summary>
        /// フォームのLoad時に呼ばれるメソッド
        /// </summary>
        private void Form_ImageCapture_Load(object sender, EventArgs e)
        {
            // 保存されていたウィンドウの位置情報を表示
            this.Left = windowPos.X;
            this.Top = windowPos.Y;

            // コンボボックスを初期化
            InitComboBox();

            // レジストリから取得した設定を補正する
            regImgCap.triggerType = Math.Min(regImgCap.triggerType, refTriggerType.Length - 1);
            regImgCap.destType = Math.Min(regImgCap.destType, refDestType.Length - 1);
            // Only the upper end is clamped: a stored triggerType of 5 becomes 1, and destType
            // always becomes 0 because there is one destination. Setting SelectedIndex fires the
            // change handlers, which write the index back and set the timeout spinner's enabled
            // state.
            comboBoxTriggerType.SelectedIndex = regImgCap.triggerType;
            comboBoxDestType.SelectedIndex = regImgCap.destType;

            // The stored timeout is capped at 100 before it reaches the spinner, so 250 shows as
            // 100.
            numericUpDownTimeout.Value = Math.Min(regImgCap.triggerTimeout, 100);

            this.checkBoxContinue.Checked = regImgCap.contImg;
        }

        private void InitComboBox()
        {
            // コンボボックスのアイテムをクリア
            comboBoxTriggerType.Items.Clear();
            comboBoxDestType.Items.Clear();

            // Item order fixes each index: trigger 0 is automatic shooting, 1 is trigger shooting,
            // destination 0 is the clipboard.
            comboBoxTriggerType.Items.AddRange(refTriggerType);
            comboBoxDestType.Items.AddRange(refDestType);
        }

        #region checkBox/comboBox
        /// <summary>
        /// トリガー種別のComboBoxに変更があったとき
        /// </summary>
        private void comboBoxTriggerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            regImgCap.triggerType = comboBoxTriggerType.SelectedIndex;

            // The timeout spinner is editable only when trigger shooting, index 1, is selected.
            numericUpDownTimeout.Enabled = (regImgCap.triggerType != 0);
        }
  
        /// <summary>
        /// 出力先のComboBoxに変更があったとき
        /// </summary>
        private void comboBoxDestType_SelectedIndexChanged(object sender, EventArgs e)
        {
            regImgCap.destType = comboBoxDestType.SelectedIndex;
        }

        private void checkBoxContinue_CheckedChanged(object sender, EventArgs e)
        {
            regImgCap.contImg = checkBoxContinue.Checked;
        }

        #endregion

        /// <summary>
        /// フォームのClosing時に呼ばれるメソッド
        /// </summary>
        private void Form_ImageCapture_FormClosing(object sender, FormClosingEventArgs e)
        {            
            // Position and the spinner's timeout, capped at 100, are stored before form1 is asked
            // to save; any exception, such as an unassigned form1, is swallowed so closing goes
            // on.
            try
            {
                // ウィンドウの位置情報を保存
                windowPos.X = this.Left;
                windowPos.Y = this.Top;

                // タイムアウト値を取得
                regImgCap.triggerTimeout = Math.Min((uint)numericUpDownTimeout.Value, 100);

                // 撮影設定を保存
                form1.SaveConfigImgCapture();
            }
            catch (Exception) { ; }
        }

        #endregion

        #region ボタンイベント
        /// <summary>
        /// ImageProperty設定画面
        /// </summary>
        private void buttonImgProperty_Click(object sender, EventArgs e)
        {
            // The dialog gets regImgCap by reference and is shown modally; it is disposed
            // explicitly because a form shown with ShowDialog is not disposed when it closes.
            Form_ImgProperty form = new Form_ImgProperty(ref regImgCap);

            // フォーム配置を中央に
            form.StartPosition = FormStartPosition.CenterParent;

            form.ShowDialog(this);
            form.Dispose();
        }

        /// <summary>
        /// 取得ボタンを押したとき
        /// </summary>
        private void buttonCapture_Click(object sender, EventArgs e)
        {

            // While form1 reports itself suspended, the capture is refused with a message and no
            // request is sent.
            if (form1.IsSuspended())
            {
                // バックグラウンド停止中は、取得停止
                MessageBox.Show(Properties.Resources.String_Pause, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }      

            StartImageCapture();
        }


        private void buttonOutput_Click(object sender, EventArgs e)
        {
            if (pictureBox.Image == null) return;
            // 表示中の画像を出力する
            OutputProc(pictureBox.Image); 
        }

        #endregion

        #region start処理
        /// <summary>
        /// Capture処理を開始する
        /// </summary>
        private void StartImageCapture()
        {
            // コントロールの使用可/不可を設定
            EnableControl(false);

            // The try covers both the timeout read and the request, so regImgCap holds the current
            // spinner value, capped at 100, when ReqImgCapture is called.
            try
            {
                // タイムアウト値を取得
                regImgCap.triggerTimeout = Math.Min((uint)numericUpDownTimeout.Value, 100);

                // Capture要求
                form1.ReqImgCapture();
            }
            catch(InvalidOperationException exp)
            {
                // An InvalidOperationException shows only its message, while any other exception
                // shows its full text with stack trace; both re-enable the controls so the user
                // can try again.
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                EnableControl(true);
            }
            catch (Exception exp)
            {
                // エラー時処理
                MessageBox.Show(exp.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                EnableControl(true);
            }
        }
        #endregion

        #region 共通処理

        /// <summary>
        /// 取得した画像を表示する
        /// </summary>
        public void SetImage(System.Drawing.Image img)
        {
            // 取得許可が降りた時
            if (img != null)
            {
                // 取得画像の即時表示
                pictureBox.Image = img;
                pictureBox.Invalidate();
            }
            else
            {
                // A null image means the capture was cancelled. The timer still runs so the
                // controls get re-enabled, but the image still shown is not output again.
                CancelMessage();
            }
            // Recorded after the branch so timer_Tick knows whether there is a new image to
            // output.
            imageReceived = (img != null);
            timer.Enabled = true;
            // The handler is attached on each call and removed by timer_Tick, so each SetImage
            // leads to one follow-up tick; the designer sets no interval, so the Timer's default
            // of 100 ms applies and the tick runs later on the UI thread.
            timer.Tick += new System.EventHandler(timer_Tick);
        }

        /// <summary>
        /// 出力先で出力を行う
        /// </summary>
        private void OutputProc(Image image)
        {
            // Only destination 0, the clipboard, produces output; any other value does nothing.
            if (regImgCap.destType == 0)
            {
                // 出力イメージをクリップボードに設定
                SetClipboardImage(image); 
            }
        }

        /// <summary>
        /// コントロールの使用可/不可を設定する
        /// </summary>
        private void EnableControl(bool enable)
        {
            this.comboBoxTriggerType.Enabled = enable;
            this.comboBoxDestType.Enabled = enable;
            this.buttonImgProperty.Enabled = enable;
            this.buttonCapture.Enabled = enable;
            // checkBoxContinue is left enabled, so the user can uncheck continuous mode during a
            // capture and stop the loop at the next tick.
            this.buttonOutput.Enabled = enable;
            // The timeout stays disabled in automatic shooting (index 0).
            this.numericUpDownTimeout.Enabled = enable && (regImgCap.triggerType != 0);
        }

        /// <summary>
        /// 画像表示後の処理
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            // 本関数は1回だけで以降不要なのでtimerをストップ
            timer.Enabled = false;
            // Removing the handler keeps the next SetImage call from stacking a second
            // subscription.
            timer.Tick -= new System.EventHandler(timer_Tick);
            // 随意取得が選択されていたら、次画像を取得する
            if (checkBoxContinue.Checked)
            {
                StartImageCapture();
            }
            else
            {
                // コントロールの使用可/不可を設定
                EnableControl(true);
                // Without continuous mode, serial processing is closed and the image just received
                // is output.
                this.form1.ReqCloseSerialProc();
                // クリップボードへ保存
                if (imageReceived)
                {
                    // Called with null event arguments, which the handler does not read; it
                    // outputs whatever the picture box now shows.
                    buttonOutput_Click(this.buttonOutput, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// クリップボードに画像情報を設定する
        /// </summary>
        private void SetClipboardImage(System.Drawing.Image img)
        {
            if (img == null)
            {
                return;
            }

            try
            {
                // The image is passed through a static field because the thread entry takes no
                // parameter; the field is shared by all instances.
                imgOutput = img;
                // クリップボード操作はSTAスレッドで行う
                System.Threading.Thread t = new System.Threading.Thread(_setClipboardImage);
                // The clipboard API needs a single-threaded apartment, so a new STA thread does
                // the write and Join blocks the UI thread until it finishes.
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                t.Start();
                t.Join();
            }
            catch (Exception)
            {
                 ;
            }
        }

        private static void _setClipboardImage()
        {
            // スレッドで設定
            // SetClipboardImage's catch can't see what this thread throws, so it is caught here.
            try
            {
                Clipboard.SetImage(imgOutput);
            }
            catch (Exception)
            {
                 ;
            }
        }
    }



    /// <summary>
    /// Image設定オプションクラス
    /// </summary>
    public partial class Form_ImgProperty : Form
    {
        /// <summary>
        /// Registry
        /// </summary>
        RegistryManager.ImgCapture regImgCap;

        /// <summary>
        /// コンボボックスのリスト
        /// </summary>
        private string[] refSubSamp = new string[]
        {
            "1/1",
            "1/2",
            "1/4"
        };
        /// <summary>
        /// Load indexes this array by the position of the matching OptApi_ImgFormat value, so the
        /// entries must follow the enum's declared order.
        /// </summary>
        private string[] refImgFormat = new string[]
        {
            "JPEG",
            "BMP"
        };

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Form_ImgProperty(ref RegistryManager.ImgCapture imgCap)
        {
            regImgCap = imgCap;
            InitializeComponent();
        }

        #region フォームイベント

        /// <summary>
        /// フォームのLoad時に呼ばれるメソッド
        /// </summary>
        private void Form_ImgProperty_Load(object sender, EventArgs e)
        {
            // コンボボックスを初期化
            InitComboBox();

            // サブサンプリング
            string subSamp = "1/" + regImgCap.imgProp.subSampHori.ToString();
            // A horizontal factor of 2 gives "1/2"; only 1, 2 and 4 match an entry in the list.
            comboBoxSubSamp.Text = subSamp;
            int cnt = 0;
            // cnt counts enum values in declaration order until one equals the stored format, and
            // that position selects the text.
            foreach (OptApi_ImgFormat e1 in System.Enum.GetValues(typeof(OptApi_ImgFormat)))
            {
                if (regImgCap.imgProp.imageFormat == (uint)e1)
                {
                   comboBoxImgFormat .Text = refImgFormat[cnt];
                    break;
                }
                cnt++;      
            }
            // The stored quality is clamped to 5..100, so 0 shows as 5 and 120 as 100.
            numericUpDownJpegQuality.Value = Math.Min(100, Math.Max(5, regImgCap.imgProp.jpegQuality));    // クランプして値が丸められる
        }
        #endregion

        #region ボタンイベント
        /// <summary>
        /// OKボタンを押したとき
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // comboBoxのテキストが現在値と変わっていたら設定値も変えとく

            regImgCap.imgProp.subSampHori = WelmeVan.Union.ToInt(comboBoxSubSamp.Text.Substring(2));
            // Substring(2) drops the "1/" prefix, so "1/4" yields 4; vertical subsampling always
            // follows the horizontal value.
            regImgCap.imgProp.subSampVert = regImgCap.imgProp.subSampHori;

            // Any text other than "JPEG" is stored as BMP.
            regImgCap.imgProp.imageFormat = (comboBoxImgFormat.Text.CompareTo("JPEG") ==0) ? (int)OptApi_ImgFormat.JPEG : (int)OptApi_ImgFormat.BMP;
     

            regImgCap.imgProp.jpegQuality = Math.Min(100, Math.Max(5, (int)numericUpDownJpegQuality.Value));

            // レジストリ保存処理はFormClosingで行う
            Close();
        }

        /// <summary>
        /// キャンセルボタンを押したとき
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }


        #endregion

        private void InitComboBox()
        {
            // コンボボックスのアイテムをクリア
            comboBoxSubSamp.Items.Clear();
            comboBoxImgFormat.Items.Clear();

            comboBoxSubSamp.Items.AddRange(refSubSamp);
            comboBoxImgFormat.Items.AddRange(refImgFormat);
        }

        private void comboBoxImgFormat_SelectedIndexChanged(object sender, EventArgs e)
        {

            // This also fires when Load sets the format text, so the quality spinner starts
            // disabled for BMP.
            numericUpDownJpegQuality.Enabled = (comboBoxImgFormat.Text.CompareTo("JPEG") == 0);
        }


    }
}
