/*
 * Edits the serial port settings, code page, output message, delays, options and a private copy of
 * the 0x00-0x7F conversion table. The constructor only stores the current values, and Load fills
 * the combo boxes and selects entries from them. OK first stores the shown conversion entry. Then
 * ApplySettings checks the code page, message type and port name, and only after that closes and
 * reconfigures the port. The other values reach the read-only properties only when every step
 * succeeds, and GetLastError tells the caller which step failed.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using WelmeVan;

namespace WIME
{
    /// <summary>
    /// 接続設定ダイアログ。OK applies the port settings to the given SerialPort and leaves every
    /// other value in the properties; Cancel changes nothing.
    /// </summary>
    public partial class Form_Connection : Form
    {
        /// <summary>
        /// The caller's port, reconfigured in place by ApplySettings; this dialog closes it but
        /// never opens it.
        /// </summary>
        private SerialPort serialPort;
        /// <summary>
        /// Stays Canceled unless OK reaches ApplySettings, whose result replaces it.
        /// </summary>
        private ErrorCode lastError = ErrorCode.Canceled;
        /// <summary>
        /// Filled by the constructor through Set, so edits here leave the caller's table unchanged.
        /// </summary>
        private ConversionManager conversionManager = new ConversionManager();

        /// <summary>
        /// These are offered only as choices: comboBoxBaudrate is editable, so any typed text
        /// reaches BaudRate.
        /// </summary>
        private string[] refBaudrate = new string[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
        /// <summary>
        /// Load looks up the port's DataBits here by its text; a value not listed gives index -1
        /// and no selection.
        /// </summary>
        private string[] refDataBits = new string[] { "7", "8" };
        /// <summary>
        /// The index is the Parity value.
        /// </summary>
        private string[] refParity = new string[] { "None", "Odd", "Even" };
        /// <summary>
        /// The index plus one is the StopBits value.
        /// </summary>
        private string[] refStopBits = new string[] { "1", "2" };
        /// <summary>
        /// Index-aligned with refMessageType: the item chosen at index i yields refMessageType[i],
        /// and an OutputMessage not in refMessageType selects nothing, which later gives
        /// MessageTypeInvalid.
        /// </summary>
        private string[] refMessage = new string[] { "WM_CHAR", "WM_IME_CHAR", "CLIPBOARD" };
        private WM[] refMessageType = new WM[] { WM.CHAR, WM.IME_CHAR, WM.CLIPBOARD };

        /// <summary>
        /// Set by the caller before the dialog is shown. Load moves the window there, and
        /// FormClosing stores the last position back, whichever button closed the dialog.
        /// </summary>
        public Point WindowPos { get; set; }
        public int CodePage { get; private set; }
        public WM OutputMessage { get; private set; }
        public bool AutoConnection { get; private set; }
        public bool IsMivanixOnly { get; private set; }
        public int Delay { get; private set; }
        public int KeyDelay { get; private set; }
        /// <summary>
        /// The dialog's own copy of the table, edited in place.
        /// </summary>
        public ConversionManager ConversionManager
        {
            get { return conversionManager; }
        }

        /// <summary>
        /// Only stores the values; the controls are filled in Load.
        /// </summary>
        public Form_Connection(SerialPort serialPort, int codepage, WM outputMessage, bool autoConnect, ConversionManager conversionManager, int delay, int keyDelay, bool mivanixOnly)
        {
            InitializeComponent();

            this.serialPort = serialPort;
            this.CodePage = codepage;
            this.OutputMessage = outputMessage;
            this.AutoConnection = autoConnect;
            this.conversionManager.Set(conversionManager);
            this.Delay = delay;
            this.KeyDelay = keyDelay;
            this.IsMivanixOnly = mivanixOnly;
        }

        public ErrorCode GetLastError()
        {
            return lastError;
        }

        #region フォームイベント
        private void Form_Connection_Load(object sender, EventArgs e)
        {
            this.Left = WindowPos.X;
            this.Top = WindowPos.Y;
            labelParity.Text = Properties.Resources.String_Parity;

            // The items must exist before the selections below, which index into them.
            InitComboBox();

            // Text is used rather than SelectedIndex, so a port that GetPortNames does not list
            // still shows.
            comboBoxPortName.Text = serialPort.PortName;
            comboBoxBaudrate.Text = serialPort.BaudRate.ToString();
            comboBoxDataBits.SelectedIndex = Array.IndexOf(refDataBits, serialPort.DataBits.ToString());
            // Parity None, Odd and Even are 0, 1 and 2, matching refParity; only these three have
            // items.
            comboBoxParity.SelectedIndex = (int)serialPort.Parity;
            // StopBits.One is 1 and Two is 2, so One selects index 0.
            comboBoxStopBits.SelectedIndex = (int)serialPort.StopBits - 1;
            textBoxCodepage.Text = CodePage.ToString();
            comboBoxMessage.SelectedIndex = Array.IndexOf(refMessageType, OutputMessage);
            checkBoxAutoConnection.Checked = AutoConnection;
            checkBoxMivanixOnly.Checked = IsMivanixOnly;
            // Values outside the controls' range are clamped, since assigning them would throw.
            numericUpDownDelay.Value = Math.Min(numericUpDownDelay.Maximum, Math.Max(0, Delay));
            numericUpDownKeyDelay.Value = Math.Min(numericUpDownKeyDelay.Maximum, Math.Max(0, KeyDelay));
            // Selecting index 0 raises SelectedIndexChanged, which shows entry 0x00 in the editing
            // controls.
            comboBoxConvChar.SelectedIndex = 0;
        }

        private void InitComboBox()
        {
            comboBoxPortName.Items.AddRange(SerialPort.GetPortNames());
            comboBoxBaudrate.Items.AddRange(refBaudrate);
            comboBoxDataBits.Items.AddRange(refDataBits);
            comboBoxParity.Items.AddRange(refParity);
            comboBoxStopBits.Items.AddRange(refStopBits);
            comboBoxMessage.Items.AddRange(refMessage);
            // The names come in enum order, so an item's index is its OutputType value, as the
            // casts in the conversion handlers rely on.
            comboBoxConvType.Items.AddRange(Enum.GetNames(typeof(OutputType)));
            for (int i = 0; i < conversionManager.conversion.Length; i++)
            {
                // Control characters (below 0x20, and 0x7F) show only their code: 0x41 gives "0x41
                // A", while 0x0A gives "0x0A ".
                comboBoxConvChar.Items.Add(string.Format("0x{0:X2} {1}", i, (i < 0x20 || i == 0x7F) ? "" : ((char)i).ToString()));
            }
        }

        private void Form_Connection_FormClosing(object sender, FormClosingEventArgs e)
        {
            WindowPos = new Point(this.Left, this.Top);
        }
        #endregion

        #region ボタンイベント
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // A wrong conversion entry keeps the dialog open.
            if (SetConversion() == false)
            {
                return;
            }
            // The result is recorded and the dialog closes even when it reports a failure.
            lastError = ApplySettings();
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonConvSet_Click(object sender, EventArgs e)
        {
            // Stores the entry without closing, so several characters can be changed before OK; a
            // wrong entry only shows the message.
            SetConversion();
        }
        #endregion

        #region 文字変換
        private void comboBoxConvChar_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Editing the shown value or type changes nothing until SetConversion stores it.
            Character character = conversionManager.conversion[comboBoxConvChar.SelectedIndex];
            // X2 pads to at least two digits: 13 shows as 0x0D, and 0x3042 shows in full.
            textBoxConvValue.Text = string.Format("0x{0:X2}", character.value);
            comboBoxConvType.SelectedIndex = (int)character.type;
        }

        /// <summary>
        /// The entry becomes the selected character's conversion; a wrong entry shows
        /// String_OneByteOrHex and changes nothing.
        /// </summary>
        private bool SetConversion()
        {
            int value;
            if (ParseConversion(textBoxConvValue.Text, out value) == false)
            {
                MessageBox.Show(Properties.Resources.String_OneByteOrHex, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The Character is changed in place inside the dialog's table, and its modifier is
            // kept.
            Character character = conversionManager.conversion[comboBoxConvChar.SelectedIndex];
            character.value = value;
            character.type = (OutputType)comboBoxConvType.SelectedIndex;
            return true;
        }

        /// <summary>
        /// One single-byte character, or a 16-bit value written in hex after "0x".
        /// </summary>
        private static bool ParseConversion(string text, out int value)
        {
            value = 0;
            // A single character up to 0xFF is taken as itself: "A" gives 0x41, and "0" gives
            // 0x30, not zero.
            if (text.Length == 1 && text[0] <= 0xFF)
            {
                value = text[0];
                return true;
            }
            // Otherwise only text starting with 0x or 0X is parsed. A conversion exception falls
            // into the catch and returns false, and values above 0xFFFF are refused.
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    value = text.ToInt();
                    return value <= 0xFFFF;
                }
                catch (Exception) { }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// The code page, message type and port name are checked before the port is touched, so a
        /// wrong one leaves it as it was.
        /// </summary>
        private ErrorCode ApplySettings()
        {
            int codepage;
            try
            {
                codepage = textBoxCodepage.Text.ToInt();
                // GetEncoding throws for a code page the system can't supply, so here it only
                // checks; the number is stored at the end.
                Encoding.GetEncoding(codepage);
            }
            catch (Exception)
            {
                return ErrorCode.CodepageInvalid;
            }

            if (comboBoxMessage.SelectedIndex < 0)
            {
                return ErrorCode.MessageTypeInvalid;
            }

            try
            {
                // A throwaway port tests the name, because SerialPort's PortName setter throws
                // ArgumentException for names it rejects, and the real port is left as it was.
                using (SerialPort probe = new SerialPort())
                {
                    probe.PortName = comboBoxPortName.Text;
                }
            }
            catch (ArgumentException)
            {
                return ErrorCode.DeviceNameInvalid;
            }

            // An open port can't change its name.
            try
            {
                // If this close fails, nothing has changed yet. After it, the port stays closed
                // whatever follows, since the dialog never reopens it.
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
            catch (Exception)
            {
                return ErrorCode.IoCloseError;
            }

            try
            {
                // Each setter can throw, for example BaudRate for a typed 0, or the lookup for an
                // unselected data bits entry. Settings already assigned then stay, and Unknown is
                // returned.
                serialPort.PortName = comboBoxPortName.Text;
                serialPort.BaudRate = comboBoxBaudrate.Text.ToInt();
                serialPort.DataBits = refDataBits[comboBoxDataBits.SelectedIndex].ToInt();
                serialPort.Parity = (Parity)comboBoxParity.SelectedIndex;
                serialPort.StopBits = (StopBits)(comboBoxStopBits.SelectedIndex + 1);
            }
            catch (Exception)
            {
                return ErrorCode.Unknown;
            }

            // The properties change only here, after every port setting succeeded; on any earlier
            // return they keep the constructor's values.
            CodePage = codepage;
            OutputMessage = refMessageType[comboBoxMessage.SelectedIndex];
            AutoConnection = checkBoxAutoConnection.Checked;
            IsMivanixOnly = checkBoxMivanixOnly.Checked;
            Delay = (int)numericUpDownDelay.Value;
            KeyDelay = (int)numericUpDownKeyDelay.Value;
            return ErrorCode.OK;
        }
    }
}
