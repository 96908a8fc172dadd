/*
 * With no WIME key in the registry, Form1 takes its first-start path. It saves every default,
 * opens the connection dialog, and once the dialog is closed shows its tray icon and quits from
 * the menu.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace WIME.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartSavesEveryDefaultOpensTheDialogAndQuitsFromTheMenu()
        {
            // Passing no settings leaves the key deleted, which is what makes this a first start.
            using (App app = new App())
            {
                Form_Connection dialog = App.WaitForm<Form_Connection>();
                Assert.Equal("COM1", App.Registered("PortName"));
                Assert.Equal("9600", App.Registered("Baudrate"));
                Assert.Equal("8", App.Registered("DataBits"));
                Assert.Equal("0", App.Registered("Parity"));
                Assert.Equal("1", App.Registered("StopBits"));
                Assert.Equal("932", App.Registered("Codepage"));
                // 258 is 0x102, the value of WM_CHAR.
                Assert.Equal("258", App.Registered("MessageType"));
                Assert.Equal("True", App.Registered("AutoConnection"));
                Assert.Equal("0", App.Registered("Delay"));
                Assert.Equal("50", App.Registered("KeyDelay"));
                Assert.Equal("False", App.Registered("BalloonNotification"));
                Assert.Equal("True", App.Registered("MivanixScannerOnly"));
                // The table is stored as binary, so Registered gives it as base64, and it is
                // decoded back for a byte-by-byte comparison.
                Assert.Equal(new ConversionManager().ToByteArray(), System.Convert.FromBase64String(App.Registered("CharacterConversion")));
                Assert.Equal("0", App.Registered("ConnectOption"));
                Assert.Equal("10", App.Registered("SMemInterval"));
                Assert.Equal("False", App.Registered("DiagnosticsEnable"));
                Assert.Equal("0,0,30,False", App.Registered("ImgCaptureConf"));
                Assert.Equal("0,0,639,479,1,1,8,1,65,0", App.Registered("ImgOutputProperty"));
                Assert.Equal("", App.Registered("FWUpdatePath"));
                Assert.Equal("0,0", App.Registered("PointImgCapture"));
                Assert.Equal("0,0", App.Registered("PointFwUpdate"));
                // The connection dialog's default position is a quarter of the way across and down
                // the primary screen.
                Assert.Equal(Screen.PrimaryScreen.Bounds.Width / 4 + "," + Screen.PrimaryScreen.Bounds.Height / 4, App.Registered("PointConnection"));

                // Form1 is not shown until this dialog closes, so Started waits only after the
                // dialog has been closed.
                dialog.Invoke(new System.Action(dialog.Close));
                app.Started();
                Assert.True(app.Ui(() => app.Get<NotifyIcon>("notifyIcon1").Visible));
                // True means the UI thread ended within the timeout once the quit item was
                // clicked.
                Assert.True(app.Quit());
            }
        }
    }
}
