namespace WIME
{
    partial class Form_Connection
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Connection));
            this.comboBoxPortName = new System.Windows.Forms.ComboBox();
            this.comboBoxBaudrate = new System.Windows.Forms.ComboBox();
            this.comboBoxDataBits = new System.Windows.Forms.ComboBox();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.comboBoxStopBits = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoConnection = new System.Windows.Forms.CheckBox();
            this.checkBoxMivanixOnly = new System.Windows.Forms.CheckBox();
            this.textBoxCodepage = new System.Windows.Forms.TextBox();
            this.comboBoxMessage = new System.Windows.Forms.ComboBox();
            this.numericUpDownDelay = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownKeyDelay = new System.Windows.Forms.NumericUpDown();
            this.comboBoxConvChar = new System.Windows.Forms.ComboBox();
            this.textBoxConvValue = new System.Windows.Forms.TextBox();
            this.comboBoxConvType = new System.Windows.Forms.ComboBox();
            this.buttonConvSet = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelPortName = new System.Windows.Forms.Label();
            this.labelBaudrate = new System.Windows.Forms.Label();
            this.labelDataBits = new System.Windows.Forms.Label();
            this.labelParity = new System.Windows.Forms.Label();
            this.labelStopBits = new System.Windows.Forms.Label();
            this.labelCodepage = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelDelay = new System.Windows.Forms.Label();
            this.labelKeyDelay = new System.Windows.Forms.Label();
            this.labelConvChar = new System.Windows.Forms.Label();
            this.labelConvValue = new System.Windows.Forms.Label();
            this.labelConvType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKeyDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxPortName
            // 
            resources.ApplyResources(this.comboBoxPortName, "comboBoxPortName");
            this.comboBoxPortName.FormattingEnabled = true;
            this.comboBoxPortName.Name = "comboBoxPortName";
            // 
            // comboBoxBaudrate
            // 
            resources.ApplyResources(this.comboBoxBaudrate, "comboBoxBaudrate");
            this.comboBoxBaudrate.FormattingEnabled = true;
            this.comboBoxBaudrate.Name = "comboBoxBaudrate";
            // 
            // comboBoxDataBits
            // 
            resources.ApplyResources(this.comboBoxDataBits, "comboBoxDataBits");
            this.comboBoxDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataBits.FormattingEnabled = true;
            this.comboBoxDataBits.Name = "comboBoxDataBits";
            // 
            // comboBoxParity
            // 
            resources.ApplyResources(this.comboBoxParity, "comboBoxParity");
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParity.FormattingEnabled = true;
            this.comboBoxParity.Name = "comboBoxParity";
            // 
            // comboBoxStopBits
            // 
            resources.ApplyResources(this.comboBoxStopBits, "comboBoxStopBits");
            this.comboBoxStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopBits.FormattingEnabled = true;
            this.comboBoxStopBits.Name = "comboBoxStopBits";
            // 
            // checkBoxAutoConnection
            // 
            resources.ApplyResources(this.checkBoxAutoConnection, "checkBoxAutoConnection");
            this.checkBoxAutoConnection.UseVisualStyleBackColor = true;
            this.checkBoxAutoConnection.Name = "checkBoxAutoConnection";
            // 
            // checkBoxMivanixOnly
            // 
            resources.ApplyResources(this.checkBoxMivanixOnly, "checkBoxMivanixOnly");
            this.checkBoxMivanixOnly.UseVisualStyleBackColor = true;
            this.checkBoxMivanixOnly.Name = "checkBoxMivanixOnly";
            // 
            // textBoxCodepage
            // 
            resources.ApplyResources(this.textBoxCodepage, "textBoxCodepage");
            this.textBoxCodepage.Name = "textBoxCodepage";
            // 
            // comboBoxMessage
            // 
            resources.ApplyResources(this.comboBoxMessage, "comboBoxMessage");
            this.comboBoxMessage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMessage.FormattingEnabled = true;
            this.comboBoxMessage.Name = "comboBoxMessage";
            // 
            // numericUpDownDelay
            // 
            resources.ApplyResources(this.numericUpDownDelay, "numericUpDownDelay");
            this.numericUpDownDelay.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownDelay.Name = "numericUpDownDelay";
            // 
            // numericUpDownKeyDelay
            // 
            resources.ApplyResources(this.numericUpDownKeyDelay, "numericUpDownKeyDelay");
            this.numericUpDownKeyDelay.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownKeyDelay.Name = "numericUpDownKeyDelay";
            // 
            // comboBoxConvChar
            // 
            resources.ApplyResources(this.comboBoxConvChar, "comboBoxConvChar");
            this.comboBoxConvChar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConvChar.FormattingEnabled = true;
            this.comboBoxConvChar.SelectedIndexChanged += new System.EventHandler(this.comboBoxConvChar_SelectedIndexChanged);
            this.comboBoxConvChar.Name = "comboBoxConvChar";
            // 
            // textBoxConvValue
            // 
            resources.ApplyResources(this.textBoxConvValue, "textBoxConvValue");
            this.textBoxConvValue.Name = "textBoxConvValue";
            // 
            // comboBoxConvType
            // 
            resources.ApplyResources(this.comboBoxConvType, "comboBoxConvType");
            this.comboBoxConvType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConvType.FormattingEnabled = true;
            this.comboBoxConvType.Name = "comboBoxConvType";
            // 
            // buttonConvSet
            // 
            resources.ApplyResources(this.buttonConvSet, "buttonConvSet");
            this.buttonConvSet.UseVisualStyleBackColor = true;
            this.buttonConvSet.Name = "buttonConvSet";
            this.buttonConvSet.Click += new System.EventHandler(this.buttonConvSet_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelPortName
            // 
            resources.ApplyResources(this.labelPortName, "labelPortName");
            this.labelPortName.Name = "labelPortName";
            // 
            // labelBaudrate
            // 
            resources.ApplyResources(this.labelBaudrate, "labelBaudrate");
            this.labelBaudrate.Name = "labelBaudrate";
            // 
            // labelDataBits
            // 
            resources.ApplyResources(this.labelDataBits, "labelDataBits");
            this.labelDataBits.Name = "labelDataBits";
            // 
            // labelParity
            // 
            resources.ApplyResources(this.labelParity, "labelParity");
            this.labelParity.Name = "labelParity";
            // 
            // labelStopBits
            // 
            resources.ApplyResources(this.labelStopBits, "labelStopBits");
            this.labelStopBits.Name = "labelStopBits";
            // 
            // labelCodepage
            // 
            resources.ApplyResources(this.labelCodepage, "labelCodepage");
            this.labelCodepage.Name = "labelCodepage";
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // labelDelay
            // 
            resources.ApplyResources(this.labelDelay, "labelDelay");
            this.labelDelay.Name = "labelDelay";
            // 
            // labelKeyDelay
            // 
            resources.ApplyResources(this.labelKeyDelay, "labelKeyDelay");
            this.labelKeyDelay.Name = "labelKeyDelay";
            // 
            // labelConvChar
            // 
            resources.ApplyResources(this.labelConvChar, "labelConvChar");
            this.labelConvChar.Name = "labelConvChar";
            // 
            // labelConvValue
            // 
            resources.ApplyResources(this.labelConvValue, "labelConvValue");
            this.labelConvValue.Name = "labelConvValue";
            // 
            // labelConvType
            // 
            resources.ApplyResources(this.labelConvType, "labelConvType");
            this.labelConvType.Name = "labelConvType";
            // 
            // Form_Connection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelConvType);
            this.Controls.Add(this.labelConvValue);
            this.Controls.Add(this.labelConvChar);
            this.Controls.Add(this.labelKeyDelay);
            this.Controls.Add(this.labelDelay);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelCodepage);
            this.Controls.Add(this.labelStopBits);
            this.Controls.Add(this.labelParity);
            this.Controls.Add(this.labelDataBits);
            this.Controls.Add(this.labelBaudrate);
            this.Controls.Add(this.labelPortName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonConvSet);
            this.Controls.Add(this.comboBoxConvType);
            this.Controls.Add(this.textBoxConvValue);
            this.Controls.Add(this.comboBoxConvChar);
            this.Controls.Add(this.numericUpDownKeyDelay);
            this.Controls.Add(this.numericUpDownDelay);
            this.Controls.Add(this.comboBoxMessage);
            this.Controls.Add(this.textBoxCodepage);
            this.Controls.Add(this.checkBoxMivanixOnly);
            this.Controls.Add(this.checkBoxAutoConnection);
            this.Controls.Add(this.comboBoxStopBits);
            this.Controls.Add(this.comboBoxParity);
            this.Controls.Add(this.comboBoxDataBits);
            this.Controls.Add(this.comboBoxBaudrate);
            this.Controls.Add(this.comboBoxPortName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Connection";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Connection_FormClosing);
            this.Load += new System.EventHandler(this.Form_Connection_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKeyDelay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxPortName;
        private System.Windows.Forms.ComboBox comboBoxBaudrate;
        private System.Windows.Forms.ComboBox comboBoxDataBits;
        private System.Windows.Forms.ComboBox comboBoxParity;
        private System.Windows.Forms.ComboBox comboBoxStopBits;
        private System.Windows.Forms.CheckBox checkBoxAutoConnection;
        private System.Windows.Forms.CheckBox checkBoxMivanixOnly;
        private System.Windows.Forms.TextBox textBoxCodepage;
        private System.Windows.Forms.ComboBox comboBoxMessage;
        private System.Windows.Forms.NumericUpDown numericUpDownDelay;
        private System.Windows.Forms.NumericUpDown numericUpDownKeyDelay;
        private System.Windows.Forms.ComboBox comboBoxConvChar;
        private System.Windows.Forms.TextBox textBoxConvValue;
        private System.Windows.Forms.ComboBox comboBoxConvType;
        private System.Windows.Forms.Button buttonConvSet;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelPortName;
        private System.Windows.Forms.Label labelBaudrate;
        private System.Windows.Forms.Label labelDataBits;
        private System.Windows.Forms.Label labelParity;
        private System.Windows.Forms.Label labelStopBits;
        private System.Windows.Forms.Label labelCodepage;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelDelay;
        private System.Windows.Forms.Label labelKeyDelay;
        private System.Windows.Forms.Label labelConvChar;
        private System.Windows.Forms.Label labelConvValue;
        private System.Windows.Forms.Label labelConvType;
    }
}
