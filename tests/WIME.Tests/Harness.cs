using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// Every test shares the registry, the serial ports and the process's IPC channel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WIME.Tests
{
    /// <summary>
    /// WIME's Form1 on its own UI thread, started the way Program.Main starts it, from a registry
    /// that holds only the given settings (the test run's HOME is a fresh folder).
    /// </summary>
    sealed class App : IDisposable
    {
        public const string SubKey = @"Software\DorvaVik\WIME";
        public const int Timeout = 15000;
        public readonly string OutputLog = Path.GetTempFileName();
        public Form1 Form;
        private readonly Thread ui;

        static App()
        {
            // Mono's own code page 932 ignores DecoderExceptionFallback; this package's is the one
            // Windows has, so the decoding rules run as they do there.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <param name="settings">name, value pairs; none makes a first start.</param>
        public App(params object[] settings)
        {
            Registry.CurrentUser.DeleteSubKeyTree(SubKey, false);
            if (settings.Length > 0)
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SubKey))
                {
                    for (int i = 0; i < settings.Length; i += 2)
                    {
                        key.SetValue((string)settings[i], settings[i + 1]);
                    }
                }
            }
            Environment.SetEnvironmentVariable("WIME_USER32_LOG", OutputLog);
            ui = new Thread(() =>
            {
                try
                {
                    Form = new Form1();
                    Application.Run(Form);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    throw;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
        }

        /// <summary>
        /// The usual settings for a run on the virtual scanner: port, filter off, no first start.
        /// </summary>
        public static object[] OnScanner(params object[] more)
        {
            return new object[] { "PortName", Scanner.Port, "MivanixScannerOnly", "False" }.Concat(more).ToArray();
        }

        public App Started()
        {
            Wait(() => Form != null && Shown(Form));
            return this;
        }

        public T Ui<T>(Func<T> call)
        {
            return (T)Form.Invoke(call);
        }

        public void Ui(Action call)
        {
            Form.Invoke(call);
        }

        /// <summary>
        /// For what opens a modal window: the call runs later on the UI thread.
        /// </summary>
        public void Post(Action call)
        {
            Form.BeginInvoke(call);
        }

        public T Get<T>(string field)
        {
            return (T)Field(Form, field);
        }

        public ToolStripMenuItem Menu(string name)
        {
            return Get<ToolStripMenuItem>(name);
        }

        public System.IO.Ports.SerialPort Port
        {
            get { return Get<System.IO.Ports.SerialPort>("serialPort1"); }
        }

        public bool PortOpen
        {
            get { return Ui(() => Port.IsOpen); }
        }

        /// <summary>
        /// Whether the tray shows IconWime (and not IconWimeSuspend).
        /// </summary>
        public bool TrayIconWime
        {
            get
            {
                byte[] shown = Ui(() => IconBytes(Get<NotifyIcon>("notifyIcon1").Icon));
                Assert.True(shown.SequenceEqual(IconBytes(Properties.Resources.IconWime)) || shown.SequenceEqual(IconBytes(Properties.Resources.IconWimeSuspend)));
                return shown.SequenceEqual(IconBytes(Properties.Resources.IconWime));
            }
        }

        private static byte[] IconBytes(System.Drawing.Icon icon)
        {
            MemoryStream stream = new MemoryStream();
            icon.Save(stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Windows raises DataReceived on a thread of its own, as this test's thread is; Mono never
        /// raises it, so it is raised here through the port's own OnDataReceived.
        /// </summary>
        public void RaiseDataReceived()
        {
            object args = Activator.CreateInstance(typeof(System.IO.Ports.SerialDataReceivedEventArgs),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { System.IO.Ports.SerialData.Chars }, null);
            typeof(System.IO.Ports.SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { args.GetType() }, null).Invoke(Port, new[] { args });
        }

        /// <summary>
        /// The lines the user32 stand-in wrote, once there are at least count.
        /// </summary>
        public string[] Output(int count)
        {
            string[] lines = null;
            Wait(() => (lines = File.ReadAllLines(OutputLog)).Length >= count);
            Thread.Sleep(300);
            return File.ReadAllLines(OutputLog);
        }

        public static string Registered(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SubKey))
            {
                object value = key.GetValue(name);
                return (value is byte[]) ? Convert.ToBase64String((byte[])value) : Convert.ToString(value);
            }
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Sets a control of the form as a user does: picks a list's item, types a text, ticks a
        /// box or sets a number.
        /// </summary>
        public static void Edit(Form form, string name, object value)
        {
            form.Invoke(new Action(() =>
            {
                Control control = Find(form, name);
                if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    // No item: nothing chosen.
                    ((ComboBox)control).SelectedIndex = (value == null) ? -1 : ((ComboBox)control).Items.IndexOf(value);
                }
                else if (control is CheckBox)
                {
                    ((CheckBox)control).Checked = (bool)value;
                }
                else if (control is NumericUpDown)
                {
                    ((NumericUpDown)control).Value = Convert.ToDecimal(value);
                }
                else
                {
                    control.Text = (string)value;
                }
            }));
        }

        public static void Click(Form form, string button)
        {
            form.BeginInvoke(new Action(() => ((Button)Find(form, button)).PerformClick()));
        }

        /// <summary>
        /// The open form of that type, once it is loaded and shown (Mono's Form keeps that in
        /// shown_raised).
        /// </summary>
        public static T WaitForm<T>() where T : Form
        {
            T form = null;
            Wait(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed && Shown(f))) != null);
            return form;
        }

        private static bool Shown(Form form)
        {
            return (bool)typeof(Form).GetField("shown_raised", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form) && form.IsHandleCreated;
        }

        /// <summary>
        /// Waits for a message box, closes it and gives its text.
        /// </summary>
        public static string CloseMessageBox()
        {
            Form box = null;
            Wait(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated)) != null);
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Invoke(new Action(box.Close));
            return text;
        }

        public static void Wait(Func<bool> condition, int timeout = Timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeout, "timed out");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Quits from the menu, as a user does; whether WIME ended.
        /// </summary>
        public bool Quit()
        {
            if (Form != null && Form.IsHandleCreated && ui.IsAlive)
            {
                Post(() => Menu("quitToolStripMenuItem").PerformClick());
            }
            return ui.Join(Timeout);
        }

        /// <summary>
        /// The IPC channel is let go so that the next Form1 can register it.
        /// </summary>
        public void Dispose()
        {
            Quit();
            foreach (IChannel channel in ChannelServices.RegisteredChannels)
            {
                ChannelServices.UnregisterChannel(channel);
            }
            if (Form != null)
            {
                RemotingServices.Disconnect((MarshalByRefObject)Field(Form, "_processStatus"));
            }
            File.Delete(OutputLog);
        }
    }

    /// <summary>
    /// The virtual scanner of stubs/scanner.sh on a port of its own.
    /// </summary>
    sealed class Scanner : IDisposable
    {
        public const string Port = "/dev/ttyUSB97";
        private readonly string side = Path.Combine(Path.GetTempPath(), "wime-scanner-" + Guid.NewGuid().ToString("N"));
        private readonly Process socat;

        public Scanner()
        {
            string script = Path.Combine(Root, "stubs", "scanner.sh");
            socat = Process.Start(new ProcessStartInfo("bash", script + " " + Port + " " + side) { UseShellExecute = false });
            App.Wait(() => File.Exists(Port) && File.Exists(side));
        }

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                return dir;
            }
        }

        public void Write(params byte[] data)
        {
            using (FileStream stream = new FileStream(side, FileMode.Open, FileAccess.Write))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// What WIME wrote to the port, as far as it arrives within a second.
        /// </summary>
        public byte[] Read()
        {
            Process cat = Process.Start(new ProcessStartInfo("timeout", "1 cat " + side) { UseShellExecute = false, RedirectStandardOutput = true });
            MemoryStream received = new MemoryStream();
            cat.StandardOutput.BaseStream.CopyTo(received);
            cat.WaitForExit();
            return received.ToArray();
        }

        /// <summary>
        /// Unplugs the scanner: its port leaves SerialPort.GetPortNames().
        /// </summary>
        public void Unplug()
        {
            File.Move(Port, Port + ".unplugged");
        }

        public void Plug()
        {
            File.Move(Port + ".unplugged", Port);
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            File.Delete(Port);
            File.Delete(Port + ".unplugged");
        }
    }
}
