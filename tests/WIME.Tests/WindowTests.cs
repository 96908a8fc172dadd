/*
 * End-to-end tests drive the running WIME tray application through its tray menu and forms. App
 * helpers run actions on the UI thread, find controls by name and wait for forms or conditions,
 * and a Scanner object's Read returns the bytes the application sent. The tests cover the version
 * dialog, the command window, whether the diagnostics item shows under the DiagnosticsEnable
 * setting, the shared-memory command area, and second launches that signal a status over IPC. Each
 * test disposes its app and scanner at the end of its using blocks.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WIME.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// The bytes the scanner is expected to receive for the command "Z1": ESC, the two
        /// characters, then CR.
        /// </summary>
        private static readonly byte[] FramedZ1 = { 0x1B, (byte)'Z', (byte)'1', 0x0D };

        [Fact]
        public void TheVersionDialogShowsTheLogoVersionAndCopyrightAndClosesWithOk()
        {
            using (App app = new App(App.OnScanner()).Started())
            {
                // Posted rather than run through Ui, since the click shows the dialog and the test
                // has to go on while the dialog is open.
                app.Post(() => app.Menu("versionToolStripMenuItem").PerformClick());
                Form_About about = App.WaitForm<Form_About>();
                Assert.NotNull(about.Invoke(new Func<object>(() => ((PictureBox)App.Find(about, "pictureBoxLogo")).Image)));
                // The expected text is String_Version formatted with the assembly's informational
                // version.
                Assert.Equal(string.Format(Properties.Resources.String_Version, typeof(Form1).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion), about.Invoke(new Func<string>(() => App.Find(about, "labelVersion").Text)));
                Assert.Equal(Properties.Resources.String_Copyright, about.Invoke(new Func<string>(() => App.Find(about, "labelCopyright").Text)));
                // Connect stays disabled while the dialog is open and is enabled again once OK has
                // disposed the dialog.
                Assert.False(app.Ui(() => app.Menu("connectToolStripMenuItem").Enabled));

                App.Click(about, "buttonOk");
                App.Wait(() => about.IsDisposed);
                Assert.True(app.Ui(() => app.Menu("connectToolStripMenuItem").Enabled));
            }
        }

        [Fact]
        public void TheCommandWindowSendsTheFramedCommandAndNothingWhileSuspended()
        {
            using (Scanner scanner = new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            {
                app.Ui(() => app.Menu("commandToolStripMenuItem").PerformClick());
                Form_Command command = App.WaitForm<Form_Command>();
                App.Edit(command, "textBoxCommand", "Z1");
                App.Click(command, "buttonSend");
                // Send frames the typed text before writing it to the scanner.
                Assert.Equal(FramedZ1, scanner.Read());

                // While suspended, Send writes nothing, so Read comes back empty.
                app.Ui(() => app.Menu("suspendToolStripMenuItem").PerformClick());
                App.Click(command, "buttonSend");
                Assert.Empty(scanner.Read());
                Assert.True(app.Ui(() => app.Menu("suspendToolStripMenuItem").Checked));
            }
        }

        [Fact]
        public void TheDiagnosticsItemShowsOnlyWhenEnabledAndItsWindowShowsThePortCheckerTrace()
        {
            // The setting's value decides whether the tray menu offers the diagnostics item.
            using (App app = new App(App.OnScanner("DiagnosticsEnable", "False")).Started())
            {
                Assert.False(app.Ui(() => ShowsInMenu(app, "diagnosticsToolStripMenuItem")));
            }
            using (App app = new App(App.OnScanner("DiagnosticsEnable", "True")).Started())
            {
                Assert.True(app.Ui(() => ShowsInMenu(app, "diagnosticsToolStripMenuItem")));
                app.Ui(() => app.Menu("diagnosticsToolStripMenuItem").PerformClick());
                Form_Diagnostics diagnostics = App.WaitForm<Form_Diagnostics>();
                // The window's log eventually holds a port checker status entry, which shows the
                // trace reaches it.
                App.Wait(() => diagnostics.Invoke(new Func<string>(() => App.Find(diagnostics, "textBoxLog").Text)).ToString().Contains("[portChecker_PortStatus]-"));
            }
        }

        /// <summary>
        /// Whether the item shows when the tray menu is opened.
        /// </summary>
        private static bool ShowsInMenu(App app, string item)
        {
            ContextMenuStrip menu = app.Get<ContextMenuStrip>("contextMenuStrip1");
            // A ToolStripItem reports Visible as true only while its owner is shown, so the menu
            // is opened before the item is read and closed afterwards.
            menu.Show(0, 0);
            bool visible = app.Menu(item).Visible;
            menu.Close();
            return visible;
        }

        [Fact]
        public void ACommandInTheSharedMemoryReachesTheScannerAndTheAreaIsCleared()
        {
            using (Scanner scanner = new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            using (MemoryMappedFile map = MemoryMappedFile.CreateOrOpen("WIME_SMAP", 1024, MemoryMappedFileAccess.ReadWrite))
            using (MemoryMappedViewAccessor area = map.CreateViewAccessor())
            {
                // The area holds an Int32 character count at offset 0 and the command's characters
                // from offset 4. The text is written before the count so that a nonzero count
                // never points at an incomplete command.
                area.WriteArray(4, "Z1".ToCharArray(), 0, 2);
                area.Write(0, 2);
                Assert.Equal(FramedZ1, scanner.Read());
                // After sending, the application sets the count back to 0 and clears the first
                // character.
                Assert.Equal(0, area.ReadInt32(0));
                Assert.Equal('\0', area.ReadChar(4));
            }
        }

        /// <summary>
        /// A second launch's IpcClient, each launch in an application domain of its own, as each
        /// launch is a process of its own: remoting channels belong to a domain. Each status gets
        /// a client of its own.
        /// </summary>
        public class SecondLaunch : MarshalByRefObject
        {
            public static void Run(params string[] statuses)
            {
                // The new domain reuses this domain's setup so it can load the test and WIME
                // assemblies.
                AppDomain domain = AppDomain.CreateDomain("second launch", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    ((SecondLaunch)domain.CreateInstanceAndUnwrap(typeof(SecondLaunch).Assembly.FullName, typeof(SecondLaunch).FullName)).Notice(statuses);
                }
                finally
                {
                    // Unloading in finally removes the domain, and the channels it holds, even
                    // when Notice throws.
                    AppDomain.Unload(domain);
                }
            }

            /// <summary>
            /// What Program.Main does with the argument (Application.ProductName as WIME.exe sees it).
            /// </summary>
            public void Notice(string[] statuses)
            {
                Type client = typeof(Form1).Assembly.GetType("WelmeVan.IpcClient");
                foreach (string status in statuses)
                {
                    // A new client for each status, built from the product name and the object
                    // URI.
                    object ipc = Activator.CreateInstance(client, typeof(Form1).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product, Properties.Resources.String_ObjUri);
                    client.GetMethod("noticeStatus").Invoke(ipc, new object[] { status });
                }
            }
        }

        [Fact]
        public void ASecondLaunchSuspendsAndResumesTheRunningWime()
        {
            using (new Scanner())
            using (App app = new App(App.OnScanner()).Started())
            {
                ToolStripMenuItem suspend = app.Menu("suspendToolStripMenuItem");
                // Status "0" suspends WIME, which checks Suspend and closes the port.
                SecondLaunch.Run("0");
                App.Wait(() => app.Ui(() => suspend.Checked) && !app.PortOpen);

                // Status "x" changes nothing: after half a second Suspend is still checked.
                SecondLaunch.Run("x");
                Thread.Sleep(500);
                Assert.True(app.Ui(() => suspend.Checked));

                // A second client in the same domain, its predecessor not yet finalized.
                SecondLaunch.Run("x", "1");
                // Status "1" resumes WIME, which unchecks Suspend and reopens the port.
                App.Wait(() => !app.Ui(() => suspend.Checked) && app.PortOpen);
            }
        }
    }
}
