/*
 * Drives the running WIME program and a lone Form_Connection through their UI threads: each test
 * edits the dialog's controls, closes it with a button, then checks what was saved to the
 * registry, the serial port's state and the tray icon. OpenDialog and Close are used in that order
 * around every edit, so Form1 has finished with one dialog before the next is opened. A Scanner
 * supplies the port name and can be unplugged and plugged again. The last two tests show the
 * dialog on its own STA thread to check the error code it returns and which conversion entries it
 * accepts.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WIME.Tests
{
    public class ConnectionTests
    {
        private static Form_Connection OpenDialog(App app)
        {
            // The click is posted rather than run and awaited, so this thread stays free to find
            // the dialog with WaitForm while the click handler is still running.
            app.Post(() => app.Menu("connectToolStripMenuItem").PerformClick());
            return App.WaitForm<Form_Connection>();
        }

        /// <summary>
        /// Closes the dialog with the button and waits for Form1 to finish with it.
        /// </summary>
        private static void Close(App app, Form_Connection dialog, string button)
        {
            App.Click(dialog, button);
            // Both must hold: the dialog is disposed and Form1's private isFormOpen flag, read on
            // the UI thread, is false again. The flag is what shows Form1 has finished applying
            // the dialog's results.
            App.Wait(() => dialog.IsDisposed && app.Ui(() => !app.Get<bool>("isFormOpen")));
        }

        [Fact]
        public void SettingsFromTheDialogAreSavedAndThePortReopenedWithThem()
        {
            using (new Scanner())
            using (App app = new App(App.OnScanner("StopBits", 0)).Started())
            {
                // A stored stop-bits value the port can't take reads as one stop bit.
                Assert.True(app.Ui(() => app.Port.IsOpen && app.Port.StopBits == StopBits.One));
                Form_Connection dialog = OpenDialog(app);
                App.Edit(dialog, "comboBoxPortName", Scanner.Port);
                App.Edit(dialog, "comboBoxBaudrate", "19200");
                App.Edit(dialog, "comboBoxParity", "Odd");
                App.Edit(dialog, "textBoxCodepage", "65001");
                App.Edit(dialog, "comboBoxMessage", "WM_IME_CHAR");
                App.Edit(dialog, "numericUpDownDelay", 5);
                App.Edit(dialog, "numericUpDownKeyDelay", 20);
                App.Edit(dialog, "checkBoxMivanixOnly", false);
                Close(app, dialog, "buttonOk");

                Assert.Equal("19200", App.Registered("Baudrate"));
                // Stop bits were not edited: the stored 0 was read as one stop bit, and that is
                // the value OK saves.
                Assert.Equal("1", App.Registered("StopBits"));
                // Odd is saved as 1, its Parity value.
                Assert.Equal("1", App.Registered("Parity"));
                Assert.Equal("65001", App.Registered("Codepage"));
                // 646 is 0x286, the WM.IME_CHAR value for the WM_IME_CHAR entry, saved as a
                // decimal number.
                Assert.Equal("646", App.Registered("MessageType"));
                Assert.Equal("5", App.Registered("Delay"));
                Assert.Equal("20", App.Registered("KeyDelay"));
                // Saved in the "False" form that ToBool reads back.
                Assert.Equal("False", App.Registered("MivanixScannerOnly"));
                Assert.True(app.Ui(() => app.Port.IsOpen && app.Port.BaudRate == 19200 && app.Port.Parity == Parity.Odd));
                Assert.True(app.TrayIconWime);

                // A port that doesn't exist: saved all the same, but it stays closed.
                dialog = OpenDialog(app);
                App.Edit(dialog, "comboBoxPortName", "/dev/ttyUSB96");
                Close(app, dialog, "buttonOk");
                Assert.Equal("/dev/ttyUSB96", App.Registered("PortName"));
                // The failed open leaves the port closed and the tray icon off its WIME state.
                Assert.False(app.PortOpen);
                Assert.False(app.TrayIconWime);

                // No port name: nothing is saved.
                dialog = OpenDialog(app);
                App.Edit(dialog, "comboBoxPortName", "");
                App.Edit(dialog, "numericUpDownDelay", 7);
                Close(app, dialog, "buttonOk");
                // The Delay edit to 7 is dropped as well, so an empty name discards every edit,
                // not only the name.
                Assert.Equal("/dev/ttyUSB96", App.Registered("PortName"));
                Assert.Equal("5", App.Registered("Delay"));

                // Cancel changes nothing.
                dialog = OpenDialog(app);
                App.Edit(dialog, "comboBoxPortName", Scanner.Port);
                Close(app, dialog, "buttonCancel");
                Assert.Equal("/dev/ttyUSB96", App.Registered("PortName"));
                // The port keeps the saved name even though opening it failed earlier.
                Assert.Equal("/dev/ttyUSB96", app.Ui(() => app.Port.PortName));
            }
        }

        [Fact]
        public void AnUnpluggedScannerIsClosedAndReopenedWithTheBytesWaitingTyped()
        {
            using (Scanner scanner = new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            {
                Assert.True(app.PortOpen);
                scanner.Unplug();
                App.Wait(() => !app.PortOpen && !app.TrayIconWime);

                // These bytes are written while the port is closed; once it is plugged in again,
                // Output(2) waits for both to be posted, the carriage return as its own WM_CHAR.
                scanner.Write(0x41, 0x0D);
                scanner.Plug();
                App.Wait(() => app.PortOpen && app.TrayIconWime);
                Assert.Equal(new[] { "0x10020 WM_CHAR 0x0041", "0x10020 WM_CHAR 0x000d" }, app.Output(2));
            }
        }

        [Fact]
        public void SuspendAndResumeFromTheMenuAndATrayClickReopens()
        {
            using (new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            {
                ToolStripMenuItem suspend = app.Menu("suspendToolStripMenuItem");
                app.Ui(() => suspend.PerformClick());
                Assert.True(app.Ui(() => suspend.Checked));
                Assert.False(app.PortOpen);
                // The port checker leaves a suspended port closed.
                Thread.Sleep(2500);
                Assert.False(app.PortOpen);

                app.Ui(() => suspend.PerformClick());
                Assert.False(app.Ui(() => suspend.Checked));
                Assert.True(app.PortOpen);

                // Suspend again, then call the private tray click handler by reflection with a
                // null sender and a left click; the click must resume the port and clear the menu
                // check.
                app.Ui(() => suspend.PerformClick());
                App.Wait(() => !app.TrayIconWime);
                app.Ui(() => typeof(Form1).GetMethod("notifyIcon1_MouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.Form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) }));
                Assert.True(app.PortOpen);
                Assert.False(app.Ui(() => suspend.Checked));
                Assert.True(app.TrayIconWime);
            }
        }

        /// <summary>
        /// Form_Connection alone, shown as Form1 shows it, on a port that is not open.
        /// </summary>
        private static Form_Connection ShowDialog(SerialPort port)
        {
            // WinForms needs an STA thread; running the modal dialog there leaves the test thread
            // free to edit and click it.
            Thread ui = new Thread(() =>
            {
                using (Form_Connection dialog = new Form_Connection(port, 932, WM.CHAR, true, new ConversionManager(), 0, 50, false))
                {
                    dialog.ShowDialog();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            return App.WaitForm<Form_Connection>();
        }

        [Fact]
        public void EachErrorCodeTheDialogReturns()
        {
            // Each case gives the button to press (empty means closing the window without a
            // button), the control to edit, its value and the error code expected.
            var cases = new[]
            {
                Tuple.Create("buttonOk", "comboBoxPortName", (object)"/dev/ttyUSB95", ErrorCode.OK),
                Tuple.Create("buttonCancel", "comboBoxPortName", (object)"/dev/ttyUSB94", ErrorCode.Canceled),
                Tuple.Create("", "comboBoxPortName", (object)"/dev/ttyUSB94", ErrorCode.Canceled),
                Tuple.Create("buttonOk", "comboBoxPortName", (object)"", ErrorCode.DeviceNameInvalid),
                Tuple.Create("buttonOk", "textBoxCodepage", (object)"99999", ErrorCode.CodepageInvalid),
                Tuple.Create("buttonOk", "comboBoxMessage", (object)null, ErrorCode.MessageTypeInvalid),
                Tuple.Create("buttonOk", "comboBoxBaudrate", (object)"fast", ErrorCode.Unknown),
            };
            foreach (var c in cases)
            {
                SerialPort port = new SerialPort("COM1");
                Form_Connection dialog = ShowDialog(port);
                App.Edit(dialog, c.Item2, c.Item3);
                if (c.Item1 == "")
                {
                    // Close runs on the dialog's own thread; ending the dialog this way reports
                    // Canceled, the same as the Cancel button.
                    dialog.BeginInvoke(new Action(dialog.Close));
                }
                else
                {
                    App.Click(dialog, c.Item1);
                }
                App.Wait(() => dialog.IsDisposed);
                Assert.Equal(c.Item4, dialog.GetLastError());
                // Only OK renames the port; every other outcome leaves it as COM1.
                Assert.Equal(c.Item4 == ErrorCode.OK ? "/dev/ttyUSB95" : "COM1", port.PortName);
            }
        }

        [Fact]
        public void AConversionEntryIsOneByteOrA16BitHexValue()
        {
            Form_Connection dialog = ShowDialog(new SerialPort("COM1"));
            // One character gives its code, and "0x" with a 16-bit hex value gives that value. Two
            // characters, a bare "0x", a value above 0xFFFF and a character outside one byte are
            // all refused with a message box.
            var cases = new[]
            {
                Tuple.Create("A", 0x41), Tuple.Create("0x3042", 0x3042), Tuple.Create("AB", -1),
                Tuple.Create("0x", -1), Tuple.Create("0x10000", -1), Tuple.Create("\u3042", -1),
            };
            foreach (var c in cases)
            {
                App.Edit(dialog, "textBoxConvValue", c.Item1);
                App.Click(dialog, "buttonConvSet");
                if (c.Item2 < 0)
                {
                    Assert.Equal(Properties.Resources.String_OneByteOrHex, App.CloseMessageBox());
                }
                else
                {
                    // The empty Invoke returns only after the UI thread has handled the set click,
                    // so conversion[0] is read after it is updated.
                    dialog.Invoke(new Action(() => { }));
                    Assert.Equal(c.Item2, dialog.ConversionManager.conversion[0].value);
                }
            }

            // A wrong entry keeps the dialog open on OK.
            App.Click(dialog, "buttonOk");
            // OK checks the entry still in the box, the refused character from the last case, and
            // shows the same message again.
            App.CloseMessageBox();
            // The refused entry keeps the dialog open, so it is closed with Cancel.
            Assert.False(dialog.IsDisposed);
            App.Click(dialog, "buttonCancel");
            App.Wait(() => dialog.IsDisposed);
        }
    }
}
