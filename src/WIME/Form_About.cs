using System;
using System.Windows.Forms;

namespace WIME
{
    /// <summary>
    /// バージョン情報
    /// </summary>
    public partial class Form_About : Form
    {
        public Form_About()
        {
            InitializeComponent();
        }

        private void Form_About_Load(object sender, EventArgs e)
        {
            pictureBoxLogo.Image = Properties.Resources.wime_02_logo.ToBitmap();
            // String_Version is used as a format string, and its {0} receives the product version.
            labelVersion.Text = string.Format(Properties.Resources.String_Version, Application.ProductVersion);
            labelCopyright.Text = Properties.Resources.String_Copyright;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
