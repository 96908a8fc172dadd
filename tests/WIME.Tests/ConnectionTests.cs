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
            app.Post(() => app.Menu("connectToolStripMenuItem").PerformClick());
            return App.WaitForm<Form_Connection>();
        }

        /// <summary>
        /// Closes the dialog with the button and waits for Form1 to finish with it.
        /// </summary>
        private static void Close(App app, Form_Connection dialog, string button)
        {
            App.Click(dialog, button);
            App.Wait(() => dialog.IsDisposed && app.Ui(() => !app.Get<bool>("isFormOpen")));
        }

        [Fact]
        public void SettingsFromTheDialogAreSavedAndThePortReopenedWithThem()
        {
            using (new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            {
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
                Assert.Equal("1", App.Registered("Parity"));
                Assert.Equal("65001", App.Registered("Codepage"));
                Assert.Equal("646", App.Registered("MessageType"));
                Assert.Equal("5", App.Registered("Delay"));
                Assert.Equal("20", App.Registered("KeyDelay"));
                Assert.Equal("False", App.Registered("MivanixScannerOnly"));
                Assert.True(app.Ui(() => app.Port.IsOpen && app.Port.BaudRate == 19200 && app.Port.Parity == Parity.Odd));
                Assert.True(app.TrayIconWime);

                // A port that doesn't exist: saved all the same, but it stays closed.
                dialog = OpenDialog(app);
                App.Edit(dialog, "comboBoxPortName", "/dev/ttyUSB96");
                Close(app, dialog, "buttonOk");
                Assert.Equal("/dev/ttyUSB96", App.Registered("PortName"));
                Assert.False(app.PortOpen);
                Assert.False(app.TrayIconWime);

                // No port name: nothing is saved.
                dialog = OpenDialog(app);
                App.Edit(dialog, "comboBoxPortName", "");
                App.Edit(dialog, "numericUpDownDelay", 7);
                Close(app, dialog, "buttonOk");
                Assert.Equal("/dev/ttyUSB96", App.Registered("PortName"));
                Assert.Equal("5", App.Registered("Delay"));

                // Cancel changes nothing.
                dialog = OpenDialog(app);
                App.Edit(dialog, "comboBoxPortName", Scanner.Port);
                Close(app, dialog, "buttonCancel");
                Assert.Equal("/dev/ttyUSB96", App.Registered("PortName"));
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

                app.Ui(() => suspend.PerformClick());
                App.Wait(() => !app.TrayIconWime);
                app.Ui(() => typeof(Form1).GetMethod("notifyIcon1_MouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.Form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) }));
                Assert.True(app.PortOpen);
                Assert.False(app.Ui(() => suspend.Checked));
                Assert.True(app.TrayIconWime);
            }
        }
    }
}
