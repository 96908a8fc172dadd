namespace WIME
{
    partial class Form_ImgProperty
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_ImgProperty));
            this.numericUpDownJpegQuality = new System.Windows.Forms.NumericUpDown();
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelJpgQuality = new System.Windows.Forms.Label();
            this.comboBoxImgFormat = new System.Windows.Forms.ComboBox();
            this.labelImgFormat = new System.Windows.Forms.Label();
            this.comboBoxSubSamp = new System.Windows.Forms.ComboBox();
            this.labelSubSamp = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJpegQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDownJpegQuality
            // 
            resources.ApplyResources(this.numericUpDownJpegQuality, "numericUpDownJpegQuality");
            this.numericUpDownJpegQuality.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDownJpegQuality.Name = "numericUpDownJpegQuality";
            this.numericUpDownJpegQuality.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // labelJpgQuality
            // 
            resources.ApplyResources(this.labelJpgQuality, "labelJpgQuality");
            this.labelJpgQuality.Name = "labelJpgQuality";
            // 
            // comboBoxImgFormat
            // 
            resources.ApplyResources(this.comboBoxImgFormat, "comboBoxImgFormat");
            this.comboBoxImgFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxImgFormat.FormattingEnabled = true;
            this.comboBoxImgFormat.Name = "comboBoxImgFormat";
            this.comboBoxImgFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxImgFormat_SelectedIndexChanged);
            // 
            // labelImgFormat
            // 
            resources.ApplyResources(this.labelImgFormat, "labelImgFormat");
            this.labelImgFormat.Name = "labelImgFormat";
            // 
            // comboBoxSubSamp
            // 
            resources.ApplyResources(this.comboBoxSubSamp, "comboBoxSubSamp");
            this.comboBoxSubSamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSubSamp.FormattingEnabled = true;
            this.comboBoxSubSamp.Name = "comboBoxSubSamp";
            // 
            // labelSubSamp
            // 
            resources.ApplyResources(this.labelSubSamp, "labelSubSamp");
            this.labelSubSamp.Name = "labelSubSamp";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // Form_ImgProperty
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.numericUpDownJpegQuality);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.labelJpgQuality);
            this.Controls.Add(this.comboBoxImgFormat);
            this.Controls.Add(this.labelImgFormat);
            this.Controls.Add(this.comboBoxSubSamp);
            this.Controls.Add(this.labelSubSamp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_ImgProperty";
            this.Load += new System.EventHandler(this.Form_ImgProperty_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJpegQuality)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.NumericUpDown numericUpDownJpegQuality;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelJpgQuality;
        private System.Windows.Forms.ComboBox comboBoxImgFormat;
        private System.Windows.Forms.Label labelImgFormat;
        private System.Windows.Forms.ComboBox comboBoxSubSamp;
        private System.Windows.Forms.Label labelSubSamp;
        private System.Windows.Forms.Button buttonCancel;
    }
}
