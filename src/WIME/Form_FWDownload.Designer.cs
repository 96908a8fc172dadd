namespace WIME
{
    partial class Form_FWDownload
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_FWDownload));
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelTrans = new System.Windows.Forms.Label();
            this.progressBarTrans = new System.Windows.Forms.ProgressBar();
            this.progressBarUpdate = new System.Windows.Forms.ProgressBar();
            this.labelUpdate = new System.Windows.Forms.Label();
            this.labelFWFile = new System.Windows.Forms.Label();
            this.textBoxFWFile = new System.Windows.Forms.TextBox();
            this.buttonFWFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelTrans
            // 
            resources.ApplyResources(this.labelTrans, "labelTrans");
            this.labelTrans.Name = "labelTrans";
            // 
            // progressBarTrans
            // 
            resources.ApplyResources(this.progressBarTrans, "progressBarTrans");
            this.progressBarTrans.Name = "progressBarTrans";
            // 
            // progressBarUpdate
            // 
            resources.ApplyResources(this.progressBarUpdate, "progressBarUpdate");
            this.progressBarUpdate.Name = "progressBarUpdate";
            // 
            // labelUpdate
            // 
            resources.ApplyResources(this.labelUpdate, "labelUpdate");
            this.labelUpdate.Name = "labelUpdate";
            // 
            // labelFWFile
            // 
            resources.ApplyResources(this.labelFWFile, "labelFWFile");
            this.labelFWFile.Name = "labelFWFile";
            // 
            // textBoxFWFile
            // 
            resources.ApplyResources(this.textBoxFWFile, "textBoxFWFile");
            this.textBoxFWFile.AllowDrop = true;
            this.textBoxFWFile.Name = "textBoxFWFile";
            this.textBoxFWFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxFWFile_DragDrop);
            this.textBoxFWFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxFWFile_DragEnter);
            // 
            // buttonFWFile
            // 
            resources.ApplyResources(this.buttonFWFile, "buttonFWFile");
            this.buttonFWFile.Name = "buttonFWFile";
            this.buttonFWFile.UseVisualStyleBackColor = true;
            this.buttonFWFile.Click += new System.EventHandler(this.buttonFWFile_Click);
            // 
            // Form_FWDownload
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonFWFile);
            this.Controls.Add(this.textBoxFWFile);
            this.Controls.Add(this.labelFWFile);
            this.Controls.Add(this.progressBarUpdate);
            this.Controls.Add(this.labelUpdate);
            this.Controls.Add(this.progressBarTrans);
            this.Controls.Add(this.labelTrans);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonStart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_FWDownload";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FWDownload_FormClosing);
            this.Load += new System.EventHandler(this.Form_FWDownload_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelTrans;
        private System.Windows.Forms.ProgressBar progressBarTrans;
        private System.Windows.Forms.ProgressBar progressBarUpdate;
        private System.Windows.Forms.Label labelUpdate;
        private System.Windows.Forms.Label labelFWFile;
        private System.Windows.Forms.TextBox textBoxFWFile;
        private System.Windows.Forms.Button buttonFWFile;
    }
}
