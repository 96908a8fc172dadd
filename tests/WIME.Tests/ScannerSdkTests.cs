/*
 * Drives a running Form1's image capture and firmware update windows against the virtual scanner,
 * the way a user would. Menu items are clicked on the UI thread, buttons are clicked through
 * posted calls and controls are set through App.Edit. Each step then checks the picture, the
 * message boxes, whether the port is open again and the settings written to the registry.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WIME.Tests
{
    public class ScannerSdkTests
    {
        private static Form_ImageCapture OpenCapture(App app)
        {
            app.Ui(() => app.Menu("imgCaptureToolStripMenuItem").PerformClick());
            return App.WaitForm<Form_ImageCapture>();
        }

        /// <summary>
        /// Controls belong to the UI thread, so every read goes through the form's Invoke.
        /// </summary>
        private static T Read<T>(Form form, Func<T> read)
        {
            return (T)form.Invoke(read);
        }

        private static Size CaptureImage(App app, Form_ImageCapture capture)
        {
            PictureBox picture = (PictureBox)App.Find(capture, "pictureBox");
            Image before = Read(capture, () => picture.Image);
            // The image in place before the click is kept, so the wait can tell when a new one
            // replaces it.
            App.Click(capture, "buttonCapture");
            // The end of a non-continuous capture enables the controls again and reopens the port.
            App.Wait(() => Read(capture, () => picture.Image != before && App.Find(capture, "buttonCapture").Enabled) && app.PortOpen);
            return Read(capture, () => picture.Image.Size);
        }

        [Fact]
        public void ACaptureShowsTheImageOutputsItAndFollowsTheImageProperty()
        {
            using (new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            {
                Form_ImageCapture capture = OpenCapture(app);
                // The clipboard is filled with text first, so the later ContainsImage check shows
                // that the capture itself put an image there.
                capture.Invoke(new Action(() => Clipboard.SetText("-")));
                // The default region is 0,0 to 639,479 with both ends included, which gives 640 by
                // 480.
                Assert.Equal(new Size(640, 480), CaptureImage(app, capture));
                // Mono's clipboard can't hand an image back, but knows it holds one.
                Assert.True(Read(capture, () => Clipboard.ContainsImage()));

                App.Click(capture, "buttonImgProperty");
                Form_ImgProperty property = App.WaitForm<Form_ImgProperty>();
                // Subsampling by 1/2 halves each side, so the next capture is 320 by 240.
                App.Edit(property, "comboBoxSubSamp", "1/2");
                App.Edit(property, "comboBoxImgFormat", "BMP");
                App.Click(property, "buttonOk");
                App.Wait(() => property.IsDisposed);
                Assert.Equal(new Size(320, 240), CaptureImage(app, capture));

                // The window is moved before it closes, so the position saved on closing is known
                // to be 30,40.
                capture.Invoke(new Action(() => capture.Location = new Point(30, 40)));
                capture.Invoke(new Action(capture.Close));
                App.Wait(() => capture.IsDisposed);
                // Compared with the default "0,0,639,479,1,1,8,1,65,0", the fifth and sixth fields
                // are now 2 and the eighth is 3, following the choices made above.
                Assert.Equal("0,0,639,479,2,2,8,3,65,0", App.Registered("ImgOutputProperty"));
                Assert.Equal("0,0,30,False", App.Registered("ImgCaptureConf"));
                Assert.Equal("30,40", App.Registered("PointImgCapture"));

                // Suspended: nothing is captured.
                app.Ui(() => app.Menu("suspendToolStripMenuItem").PerformClick());
                capture = OpenCapture(app);
                App.Click(capture, "buttonCapture");
                // A capture while suspended shows the pause message instead of capturing, and the
                // picture stays empty.
                Assert.Equal(Properties.Resources.String_Pause, App.CloseMessageBox());
                Assert.Null(Read(capture, () => ((PictureBox)App.Find(capture, "pictureBox")).Image));
            }
        }

        [Fact]
        public void AFailedCaptureShowsTheCancelMessageAndGivesThePortBack()
        {
            using (new Scanner())
            using (App app = new App(App.OnScanner("ImgOutputProperty", "10,0,5,479,1,1,8,1,65,0")).Started())
            {
                Form_ImageCapture capture = OpenCapture(app);
                App.Click(capture, "buttonCapture");
                Assert.Equal(Properties.Resources.String_CancelMessage, App.CloseMessageBox());
                // Even after a failure, the button must be enabled again and the port reopened.
                App.Wait(() => Read(capture, () => App.Find(capture, "buttonCapture").Enabled) && app.PortOpen);
                Assert.Null(Read(capture, () => ((PictureBox)App.Find(capture, "pictureBox")).Image));
            }
        }

        [Fact]
        public void AFirmwareUpdateShowsItsProgressAndItsResult()
        {
            string firmware = Path.GetTempFileName();
            // The firmware file is 100000 zero bytes, enough for the transfer bar to be seen part
            // way between 0 and 100.
            File.WriteAllBytes(firmware, new byte[100000]);
            using (new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            {
                app.Ui(() => app.Menu("fwUpdateToolStripMenuItem").PerformClick());
                Form_FWDownload download = App.WaitForm<Form_FWDownload>();
                ProgressBar transfer = (ProgressBar)App.Find(download, "progressBarTrans");
                ProgressBar update = (ProgressBar)App.Find(download, "progressBarUpdate");
                App.Edit(download, "textBoxFWFile", firmware);
                App.Click(download, "buttonStart");
                App.Wait(() => Read(download, () => transfer.Value > 0 && transfer.Value < 100));
                App.Wait(() => Read(download, () => update.Style == ProgressBarStyle.Marquee));
                Assert.Equal(Properties.Resources.String_SucceedFwUpdate, App.CloseMessageBox());
                Assert.True(Read(download, () => App.Find(download, "buttonStart").Enabled));
                Assert.True(app.PortOpen);
                Assert.Equal(firmware, App.Registered("FWUpdatePath"));
                // The path and window position are both saved to the registry after a successful
                // update.
                Assert.Equal(Read(download, () => download.Left + "," + download.Top), App.Registered("PointFwUpdate"));

                // A file that does not exist leads to the failure message.
                App.Edit(download, "textBoxFWFile", firmware + ".missing");
                App.Click(download, "buttonStart");
                Assert.Equal(Properties.Resources.String_FailedToFwUpdate, App.CloseMessageBox());
            }
            File.Delete(firmware);

            // The step after a download, with the version that a failed query (empty) or a short
            // one gives: neither needs a reconnect.
            Assert.Equal(0u, new WelmeVan.OptoSerial().CheckDownloadComplete("", 1, true));
            Assert.Equal(0u, new WelmeVan.OptoSerial().CheckDownloadComplete("BX", 1, true));
        }
    }
}
