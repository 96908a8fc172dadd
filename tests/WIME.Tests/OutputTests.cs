/*
 * Checks the messages WIME sends for scanned bytes by reading the lines logged to the file named
 * in WIME_USER32_LOG. The first test runs a whole Form1 fed by the virtual scanner. The others
 * build an OutputManager directly through the private Output helper, which gives a fresh log to
 * each call and feeds the parts one at a time. Further tests cover the conversion table's
 * byte-array round trip and clipboard mode, which types into a real TextBox on its own STA thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WIME.Tests
{
    public class OutputTests
    {
        [Fact]
        public void ScannedBytesAreTypedIntoTheFocusWindowThroughTheStoredTable()
        {
            ConversionManager table = new ConversionManager();
            // Only 'B' is remapped, so of the six bytes A B C 0x82 0xA0 CR only the second
            // changes, to 0x0062. The pair 0x82 0xA0 decodes under code page 932 into the single
            // character 0x3042. MessageType 0x102 is the value of WM_CHAR, which is the message
            // each log line names.
            table.conversion['B'].value = 'b';
            using (Scanner scanner = new Scanner())
            using (App app = new App(App.OnScanner("Codepage", 932, "MessageType", 0x102, "CharacterConversion", table.ToByteArray())).Started())
            {
                Assert.True(app.PortOpen);
                scanner.Write(0x41, 0x42, 0x43, 0x82, 0xA0, 0x0D);
                // All six bytes must sit in the port's buffer before DataReceived is raised by
                // hand. Mono raises no later event, so bytes that arrive afterwards would never be
                // handled.
                App.Wait(() => app.Ui(() => app.Port.BytesToRead) == 6);
                app.RaiseDataReceived();

                Assert.Equal(new[]
                {
                    "0x10020 WM_CHAR 0x0041",
                    "0x10020 WM_CHAR 0x0062",
                    "0x10020 WM_CHAR 0x0043",
                    "0x10020 WM_CHAR 0x3042",
                    "0x10020 WM_CHAR 0x000d",
                }, app.Output(5));
            }
        }

        /// <summary>
        /// Used only by the clipboard test, to give its window the X input focus.
        /// </summary>
        [DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")]
        private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11")]
        private static extern int XCloseDisplay(IntPtr display);

        static OutputTests()
        {
            // OutputManager is built before App's static constructor is sure to have run, so code
            // page 932 is registered here as well.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Puts each part in turn, each once the output of the one before has appeared, and gives
        /// the user32 stand-in's lines.
        /// </summary>
        private static string[] Output(int codepage, WM messageType, ConversionManager table, int lines, params byte[][] parts)
        {
            string log = Path.GetTempFileName();
            // Set before the manager is built, so that its lines go to this call's own file and
            // not to another test's.
            Environment.SetEnvironmentVariable("WIME_USER32_LOG", log);
            OutputManager manager = new OutputManager(0, 0, codepage, messageType, table);
            try
            {
                int count = 0;
                foreach (byte[] part in parts)
                {
                    manager.Put(part);
                    // Each part has to produce output before the next is put. A split character is
                    // therefore really tested across two separate puts.
                    App.Wait(() => File.ReadAllLines(log).Length > count);
                    count = File.ReadAllLines(log).Length;
                }
                App.Wait(() => File.ReadAllLines(log).Length >= lines);
                // The pause lets any surplus line arrive, so that too many lines makes the test
                // fail.
                Thread.Sleep(300);
                // Keeps only the value after the last space, so "0x10020 WM_CHAR 0x0041" becomes
                // "0x0041".
                return File.ReadAllLines(log).Select(l => l.Substring(l.LastIndexOf(' ') + 1)).ToArray();
            }
            finally
            {
                // Runs even when a wait times out, so the manager is finished and the log is
                // deleted either way.
                manager.Finish();
                File.Delete(log);
            }
        }

        [Fact]
        public void ADoubleByteCharacterSplitAcrossTwoPutsComesOutOnceAndWhole()
        {
            // The first put outputs 0x41 and holds the lead byte 0x82. The second put supplies
            // 0xA0 to complete 0x3042, followed by 0x42: three lines in all.
            Assert.Equal(new[] { "0x0041", "0x3042", "0x0042" },
                Output(932, WM.CHAR, new ConversionManager(), 3, new byte[] { 0x41, 0x82 }, new byte[] { 0xA0, 0x42 }));
        }

        [Fact]
        public void BytesThatDoNotDecodeAreSentAsSingleValues()
        {
            // 0xFF is not valid UTF-8 (code page 65001), so it is sent on its own as 0x00ff. The
            // ASCII letters after it still decode normally.
            Assert.Equal(new[] { "0x00ff", "0x0041", "0x0042", "0x0043", "0x0044" },
                Output(65001, WM.CHAR, new ConversionManager(), 5, new byte[] { 0xFF, 0x41, 0x42, 0x43, 0x44 }));
        }

        [Fact]
        public void TheConversionTableRoundTripsThroughItsByteArray()
        {
            ConversionManager table = new ConversionManager();
            // Between them, these changes alter a type, a modifier and two values, so every part
            // of an entry is checked by the round trip.
            table.conversion[0x0D].type = OutputType.KeyMsg;
            table.conversion[0x0D].modifier = 2;
            table.conversion['a'].value = 0x3042;
            table.conversion['b'].type = OutputType.None;

            ConversionManager copy = new ConversionManager();
            copy.FromByteArray(table.ToByteArray());

            Assert.Equal(table.Length, table.ToByteArray().Length);
            // The first 0x80 entries are compared field by field.
            for (int i = 0; i < 0x80; i++)
            {
                Assert.Equal(table.conversion[i].value, copy.conversion[i].value);
                Assert.Equal(table.conversion[i].type, copy.conversion[i].type);
                Assert.Equal(table.conversion[i].modifier, copy.conversion[i].modifier);
            }
        }

        [Fact]
        public void ClipboardModePastesTheTextRunsWithTheKeyMessageBetweenThem()
        {
            ConversionManager table = new ConversionManager();
            // With CR set as a key message, "AB\rCD" is split into the text runs AB and CD, and
            // the key is sent between them. The expected text therefore contains a line break.
            table.conversion[0x0D].type = OutputType.KeyMsg;
            TextBox target = null;
            Thread ui = new Thread(() =>
            {
                Form form = new Form();
                target = new TextBox { Multiline = true, AcceptsReturn = true, Dock = DockStyle.Fill };
                form.Controls.Add(target);
                // Without a window manager nothing gives the window the X input focus, which
                // Mono's SendKeys types into.
                form.Shown += (s, e) =>
                {
                    IntPtr display = XOpenDisplay(IntPtr.Zero);
                    // The revert mode 2 and a zero time are passed straight to XSetInputFocus.
                    XSetInputFocus(display, form.Handle, 2, IntPtr.Zero);
                    XCloseDisplay(display);
                    target.Focus();
                };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Output starts only once the TextBox holds the focus, so no keys are sent to another
            // window.
            App.Wait(() => target != null && target.Focused);

            // Mono's SendWait returns before the window pastes, so the key delay (half of it
            // after ^v) must outlast the paste before the next run takes the clipboard.
            OutputManager manager = new OutputManager(0, 400, 932, WM.CLIPBOARD, table);
            manager.Put(Encoding.ASCII.GetBytes("AB\rCD"));
            // The text is read through Invoke because the TextBox belongs to the other thread.
            App.Wait(() => (string)target.Invoke(new Func<string>(() => target.Text)) == "AB" + Environment.NewLine + "CD");
            manager.Finish();
            // Closing the form ends Application.Run, which lets the Join return.
            target.Invoke(new Action(() => target.FindForm().Close()));
            ui.Join();
        }
    }
}
