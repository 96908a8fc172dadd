/*
 * Lets the user choose a firmware file by typing, dropping or browsing, and hands the download to
 * form1. Start disables every control and asks form1 to save settings and request the download.
 * SetProgressBar and SetMessageBox are then called from outside to move the bars and, at the end,
 * re-enable the controls and report the result. The owner sets FwFilePath and WindowPos before the
 * form loads and can read them back after FormClosing has copied the current values into them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WIME
{
    public partial class Form_FWDownload : Form
    {
        /// <summary>
        /// Must be assigned before Start is clicked, because the Start handler calls it both inside
        /// and after its try block.
        /// </summary>
        public Form1 form1;

        private string fwFilePath;
        public string FwFilePath
        {
            get { return fwFilePath; }
            set { fwFilePath = value; }
        }

        private Point windowPos;
        public Point WindowPos
        {
            get { return windowPos; }
            set { windowPos = value; }
        }

        public Form_FWDownload()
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

        #region フォームイベント
        /// <summary>
        /// フォームのLoad時に呼ばれるメソッド
        /// </summary>
        private void Form_FWDownload_Load(object sender, EventArgs e)
        {
            // 保存されていたウィンドウの位置情報を表示
            this.Left = windowPos.X;
            this.Top = windowPos.Y;

            // FWファイルパスを表示
            textBoxFWFile.Text = fwFilePath;

            // プログレスバーを初期化
            progressBarTrans.Minimum = 0;
            // With both ranges fixed at 0 to 100, SetProgressBar's lParam is a percentage, and a
            // value outside that range makes the Value setter throw.
            progressBarTrans.Maximum = 100;
            progressBarUpdate.Minimum = 0;
            progressBarUpdate.Maximum = 100;
        }

        /// <summary>
        /// フォームのClosing時に呼ばれるメソッド
        /// </summary>
        private void Form_FWDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // ウィンドウの位置情報を保存
                windowPos.X = this.Left;
                windowPos.Y = this.Top;
                // FWファイルパスを保存
                fwFilePath = textBoxFWFile.Text;
            }
            catch (Exception) { ; }
        }
        #endregion

        #region textBox FWFilePath操作
        private void textBoxFWFile_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-list data is accepted, so DragDrop runs only when the cast below finds a
            // string array.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void textBoxFWFile_DragDrop(object sender, DragEventArgs e)
        {
            string[] strFilenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // When several files are dropped, only the first path is kept.
            textBoxFWFile.Text = strFilenames[0];
        }
        #endregion

        #region ボタンイベント
        /// <summary>
        /// ファームウェアのダウンロードを開始する
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Cancel is disabled too, so the dialog stays open until SetMessageBox or the catch
            // below enables the controls again.
            EnableControl(false);

            try
            {
                // プログレスバーを初期化
                progressBarTrans.Value = 0;
                // The update bar is put back to Blocks because SetProgressBar mode 2 leaves it in
                // Marquee.
                progressBarUpdate.Style = ProgressBarStyle.Blocks;

                // Copied first so FwFilePath already holds the text box value when form1's save
                // and download calls run.
                fwFilePath = textBoxFWFile.Text;
                // fwDownload設定をRegistryに保存する
                form1.SaveConfigFwDownload();
                // Download要求
                form1.ReqFwDownload();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                EnableControl(true);
            }

            // applicationDataに保存
            form1.SaveConfigFwDownload();
        }

        /// <summary>
        /// ダウンロード画面を閉じる
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// BDファイル選択ダイアログを開く
        /// </summary>
        private void buttonFWFile_Click(object sender, EventArgs e)
        {
            string fwFileName = textBoxFWFile.Text;
            // The current text goes in by reference and is replaced by the dialog's choice only
            // when it returns OK.
            DialogResult result = WelmeVan.Union._OpenFileDialog(ref fwFileName, "FW.bd", "BD File(*.bd)|*.bd|BD4 File(*.bd4)|*.bd4|Bin File(*.bin)|*.bin|All Files(*.*)|*.*", "");

            // キャンセルされた場合は、処理しない
            if (result != DialogResult.OK) { return; }

            textBoxFWFile.Text = fwFileName;
        }
        #endregion

        /// <summary>
        /// コントロールの使用可/不可を設定する
        /// </summary>
        private void EnableControl(bool enable)
        {
            textBoxFWFile.Enabled = enable;
            buttonFWFile.Enabled = enable;
            buttonStart.Enabled = enable;
            buttonCancel.Enabled = enable;
        }

        /// <summary>
        /// ウィンドウプロシージャによって、プログレスバー値を変更
        /// </summary>
        /// <param name="wParam">モード</param>
        /// <param name="lParam">値</param>
        public void SetProgressBar(int wParam, int lParam)
        {
            // Mode 1 sets the transfer bar to lParam, so (1, 45) shows 45 percent; mode 2 ignores
            // lParam and switches the update bar to an animated marquee; any other mode does
            // nothing.
            if (wParam == 1)
            {
                // 第1プログレスバーを更新
                progressBarTrans.Value = lParam;
                return;
            }
            // The style is only changed when it differs, so repeated mode 2 calls leave a running
            // marquee untouched.
            if (wParam == 2)
            {
                // 第2プログレスバーを更新
                if( progressBarUpdate.Style != ProgressBarStyle.Marquee)
                {
                    // スタイルを変更
                    progressBarUpdate.Style = ProgressBarStyle.Marquee;
                }
                return;
            }
        }

        /// <summary>
        /// ウィンドウプロシージャによって、メッセージボックスを表示する
        /// </summary>
        /// <param name="ret">表示メッセージ判定用</param>
        /// <param name="message">表示メッセージ</param>
        public void SetMessageBox(uint ret, string message)
        {
            string caption = "Information";
            MessageBoxIcon icon = MessageBoxIcon.Information;

            // Any nonzero code counts as an error; only 0 is shown as information.
            if (ret != 0)
            {
                // エラー時の表示メッセージ変更
                caption = "Error";
                icon = MessageBoxIcon.Error;
            }

            // プログレスバーを初期化
            progressBarTrans.Value = 0;
            progressBarUpdate.Style = ProgressBarStyle.Blocks;

            // コントロールの使用可/不可を設定
            EnableControl(true);

            MessageBox.Show(message, caption, MessageBoxButtons.OK, icon);
        }
    }
}
