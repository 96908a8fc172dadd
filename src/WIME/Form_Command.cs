using System;
using System.Windows.Forms;

namespace WIME
{
    /// <summary>
    /// スキャナへのコマンド送信
    /// </summary>
    public partial class Form_Command : Form
    {
        /// <summary>
        /// This must be assigned before Send is pressed.
        /// </summary>
        public Form1 form1;

        public Form_Command()
        {
            InitializeComponent();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // The setter sends the command to the scanner.
            form1.CommandData = textBoxCommand.Text;
        }
    }
}
