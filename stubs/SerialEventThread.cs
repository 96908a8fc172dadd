// Stand-in for the serial event thread of Windows' SerialPort, which raises DataReceived when
// bytes arrive; Mono's SerialPort has none and never raises it. This program runs WIME.exe's own
// entry point in a new application domain (so WIME.exe stays the entry assembly there) and, in
// that domain, a background thread that looks at the SerialPort fields of the open forms and
// raises DataReceived, with SerialData.Chars, on each open port with bytes waiting.
// Built by stubs/Makefile into WIME.exe's folder; start.sh starts WIME through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

static class SerialEventThread
{
    const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    const int IntervalMs = 30;

    static int Main(string[] args)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WIME.exe");
        AppDomainSetup setup = new AppDomainSetup();
        setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
        setup.ConfigurationFile = exe + ".config";
        AppDomain domain = AppDomain.CreateDomain("WIME", null, setup);
        domain.DoCallBack(StartWatcher);
        return domain.ExecuteAssembly(exe, args);
    }

    static void StartWatcher()
    {
        Thread watcher = new Thread(Watch);
        watcher.IsBackground = true;
        watcher.Start();
    }

    static void Watch()
    {
        object[] chars = { typeof(SerialDataReceivedEventArgs).GetConstructor(Instance, null, new[] { typeof(SerialData) }, null)
            .Invoke(new object[] { SerialData.Chars }) };
        MethodInfo onDataReceived = typeof(SerialPort).GetMethod("OnDataReceived", Instance, null,
            new[] { typeof(SerialDataReceivedEventArgs) }, null);
        while (true)
        {
            Thread.Sleep(IntervalMs);
            foreach (SerialPort port in OpenFormsPorts())
            {
                try
                {
                    if (port.IsOpen && port.BytesToRead > 0)
                    {
                        onDataReceived.Invoke(port, chars);
                    }
                }
                catch (Exception) when (!port.IsOpen)
                {
                    // The port closed under the watcher (suspend, unplug, the SDK taking it).
                }
            }
        }
    }

    // The SerialPort fields of the forms in Application.OpenForms, each port once.
    static List<SerialPort> OpenFormsPorts()
    {
        List<SerialPort> ports = new List<SerialPort>();
        try
        {
            foreach (Form form in Application.OpenForms)
            {
                foreach (FieldInfo field in form.GetType().GetFields(Instance))
                {
                    SerialPort port = field.GetValue(form) as SerialPort;
                    if (port != null && !ports.Contains(port))
                    {
                        ports.Add(port);
                    }
                }
            }
        }
        catch (InvalidOperationException)
        {
            // A form opened or closed while they were listed: the next pass lists them again.
        }
        return ports;
    }
}
