namespace WIME
{
    partial class Form_ImageCapture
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_ImageCapture));
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.buttonImgProperty = new System.Windows.Forms.Button();
            this.labelDestination = new System.Windows.Forms.Label();
            this.comboBoxDestType = new System.Windows.Forms.ComboBox();
            this.buttonOutput = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxTriggerType = new System.Windows.Forms.ComboBox();
            this.checkBoxContinue = new System.Windows.Forms.CheckBox();
            this.buttonCapture = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownTimeout = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // buttonImgProperty
            // 
            resources.ApplyResources(this.buttonImgProperty, "buttonImgProperty");
            this.buttonImgProperty.Name = "buttonImgProperty";
            this.buttonImgProperty.UseVisualStyleBackColor = true;
            this.buttonImgProperty.Click += new System.EventHandler(this.buttonImgProperty_Click);
            // 
            // labelDestination
            // 
            resources.ApplyResources(this.labelDestination, "labelDestination");
            this.labelDestination.Name = "labelDestination";
            // 
            // comboBoxDestType
            // 
            resources.ApplyResources(this.comboBoxDestType, "comboBoxDestType");
            this.comboBoxDestType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDestType.FormattingEnabled = true;
            this.comboBoxDestType.Name = "comboBoxDestType";
            this.comboBoxDestType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDestType_SelectedIndexChanged);
            // 
            // buttonOutput
            // 
            resources.ApplyResources(this.buttonOutput, "buttonOutput");
            this.buttonOutput.Name = "buttonOutput";
            this.buttonOutput.UseVisualStyleBackColor = true;
            this.buttonOutput.Click += new System.EventHandler(this.buttonOutput_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxTriggerType
            // 
            resources.ApplyResources(this.comboBoxTriggerType, "comboBoxTriggerType");
            this.comboBoxTriggerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTriggerType.FormattingEnabled = true;
            this.comboBoxTriggerType.Name = "comboBoxTriggerType";
            this.comboBoxTriggerType.SelectedIndexChanged += new System.EventHandler(this.comboBoxTriggerType_SelectedIndexChanged);
            // 
            // checkBoxContinue
            // 
            resources.ApplyResources(this.checkBoxContinue, "checkBoxContinue");
            this.checkBoxContinue.Name = "checkBoxContinue";
            this.checkBoxContinue.UseVisualStyleBackColor = true;
            this.checkBoxContinue.CheckedChanged += new System.EventHandler(this.checkBoxContinue_CheckedChanged);
            // 
            // buttonCapture
            // 
            resources.ApplyResources(this.buttonCapture, "buttonCapture");
            this.buttonCapture.Name = "buttonCapture";
            this.buttonCapture.UseVisualStyleBackColor = true;
            this.buttonCapture.Click += new System.EventHandler(this.buttonCapture_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // numericUpDownTimeout
            // 
            resources.ApplyResources(this.numericUpDownTimeout, "numericUpDownTimeout");
            this.numericUpDownTimeout.Name = "numericUpDownTimeout";
            // 
            // Form_ImageCapture
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDownTimeout);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonCapture);
            this.Controls.Add(this.checkBoxContinue);
            this.Controls.Add(this.buttonOutput);
            this.Controls.Add(this.comboBoxTriggerType);
            this.Controls.Add(this.comboBoxDestType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelDestination);
            this.Controls.Add(this.buttonImgProperty);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Form_ImageCapture";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_ImageCapture_FormClosing);
            this.Load += new System.EventHandler(this.Form_ImageCapture_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Button buttonImgProperty;
        private System.Windows.Forms.Label labelDestination;
        private System.Windows.Forms.ComboBox comboBoxDestType;
        private System.Windows.Forms.Button buttonOutput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxTriggerType;
        private System.Windows.Forms.CheckBox checkBoxContinue;
        private System.Windows.Forms.Button buttonCapture;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownTimeout;
    }
}
