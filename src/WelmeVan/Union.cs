using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace WelmeVan
{
    /// <summary>
    /// 文字列変換と共通ダイアログ
    /// </summary>
    public static class Union
    {
        /// <summary>
        /// Decimal, or hexadecimal after a "0x" prefix. Text that does not parse throws, which
        /// the registry readers catch to fall back to their defaults.
        /// </summary>
        public static int ToInt(this string s)
        {
            s = s.Trim();
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return int.Parse(s.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        public static uint ToUInt(this string s)
        {
            return uint.Parse(s.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "True" or "False" in any case, the form a bool's ToString writes.
        /// </summary>
        public static bool ToBool(this string s)
        {
            return bool.Parse(s.Trim());
        }

        /// <summary>
        /// ファイル選択ダイアログ。fileName starts the dialog in its folder and receives the chosen
        /// path on OK; defaultName is offered when fileName is empty.
        /// </summary>
        public static DialogResult _OpenFileDialog(ref string fileName, string defaultName, string filter, string title)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                dialog.Title = title;
                dialog.FileName = defaultName;
                if (!string.IsNullOrEmpty(fileName))
                {
                    dialog.FileName = Path.GetFileName(fileName);
                    dialog.InitialDirectory = Path.GetDirectoryName(fileName);
                }

                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    fileName = dialog.FileName;
                }
                return result;
            }
        }
    }
}
