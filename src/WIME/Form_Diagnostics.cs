using System;
using System.Windows.Forms;

namespace WIME
{
    /// <summary>
    /// 診断: the DebugLog trace as it is written.
    /// </summary>
    public partial class Form_Diagnostics : Form
    {
        public Form1 form1;

        public Form_Diagnostics()
        {
            InitializeComponent();
        }

        private void Form_Diagnostics_Load(object sender, EventArgs e)
        {
            DebugLog.Written += DebugLog_Written;
        }

        private void Form_Diagnostics_FormClosed(object sender, FormClosedEventArgs e)
        {
            DebugLog.Written -= DebugLog_Written;
        }

        /// <summary>
        /// Lines come from the port checker's thread; they are added on the UI thread.
        /// </summary>
        private void DebugLog_Written(string line)
        {
            try
            {
                BeginInvoke(new Action(() => textBoxLog.AppendText(line + Environment.NewLine)));
            }
            catch (InvalidOperationException)
            {
                // The window closed while the line was on its way.
            }
        }
    }
}
