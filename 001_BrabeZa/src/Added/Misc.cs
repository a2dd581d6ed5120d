// Added for the build: small classes the first commit's files use but do not hold, written from
// their callers: the command-line parser, the log file listener, the device fingerprint, the
// single-instance start, the tray balloon and the activation progress arguments.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace CommandLine.Utility
{
    /// <summary>
    /// Parses "-key value", "--key=value", "/key:value" and bare "-key" (value "true"). The indexer
    /// gives the value of a key, or null when the key was not given.
    /// </summary>
    public class ArgumentsParser
    {
        private static readonly Regex Spliter = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.Compiled);
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ArgumentsParser(IEnumerable<string> args)
        {
            string parameter = null;
            foreach (string arg in args)
            {
                // "-a:b" splits into "", "a", "b"; a URL value keeps its own colons.
                string[] parts = Spliter.Split(arg, 3);
                if (arg.StartsWith("http", StringComparison.OrdinalIgnoreCase) || parts.Length == 1)
                {
                    if (parameter != null)
                    {
                        _parameters[parameter] = arg.Trim('"');
                        parameter = null;
                    }
                    continue;
                }

                if (parameter != null && !_parameters.ContainsKey(parameter))
                {
                    _parameters[parameter] = "true";
                }
                parameter = null;

                if (parts.Length == 2)
                {
                    parameter = parts[1];
                }
                else
                {
                    _parameters[parts[1]] = parts[2].Trim('"');
                }
            }

            if (parameter != null && !_parameters.ContainsKey(parameter))
            {
                _parameters[parameter] = "true";
            }
        }

        public string this[string key]
        {
            get
            {
                string value;
                return _parameters.TryGetValue(key, out value) ? value : null;
            }
        }
    }
}

namespace BrabeZaService.ComObjects
{
    /// <summary>
    /// Appends trace lines, each stamped with the time, to a log file.
    /// </summary>
    public class CustomTraceListener : TextWriterTraceListener
    {
        public CustomTraceListener(string fileName)
            : base(new StreamWriter(fileName, true, Encoding.UTF8) { AutoFlush = true })
        {
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, message));
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            TraceEvent(eventCache, source, eventType, id, args == null || args.Length == 0 ? format : string.Format(format, args));
        }
    }
}

namespace BrabeZa
{
    /// <summary>
    /// A stable id of this machine: a hash of the machine id (or, without one, of the MAC
    /// addresses and machine name).
    /// </summary>
    public static class FingerPrint
    {
        private static string _value;

        public static string Value()
        {
            if (_value != null) return _value;

            string source = null;
            foreach (var file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(file))
                {
                    source = File.ReadAllText(file).Trim();
                    break;
                }
            }
            if (string.IsNullOrEmpty(source))
            {
                source = Environment.MachineName + string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString()).OrderBy(a => a));
            }
            using (var sha = SHA1.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                _value = string.Join("-", Enumerable.Range(0, 4).Select(i => BitConverter.ToString(hash, i * 4, 4).Replace("-", string.Empty)));
            }
            return _value;
        }
    }

    /// <summary>
    /// Runs the main form once per user session: a second start only brings the first instance's
    /// window up and exits.
    /// </summary>
    public class SingleInstanceUtil
    {
        private const string MutexName = "BrabeZa.SingleInstance";
        private const string ShowEventName = "BrabeZa.SingleInstance.Show";

        public void Run()
        {
            bool createdNew;
            using (var mutex = new Mutex(true, MutexName, out createdNew))
            using (var showEvent = new EventWaitHandle(false, EventResetMode.AutoReset, ShowEventName))
            {
                if (!createdNew)
                {
                    showEvent.Set();
                    return;
                }

                var form = new MainForm();
                var watcher = new Thread(() =>
                {
                    while (showEvent.WaitOne())
                    {
                        if (form.IsDisposed) return;
                        form.BeginInvoke(new MethodInvoker(form.ShowAppForm));
                    }
                }) { IsBackground = true, Name = "SingleInstance" };
                watcher.Start();

                Application.Run(form);
                mutex.ReleaseMutex();
            }
        }
    }

    /// <summary>
    /// Shows a tray balloon; icon is a ToolTipIcon value (1 = Info).
    /// </summary>
    public class NotifyIconBalloon
    {
        public void ShowBalloon(NotifyIcon notifyIcon, int icon, string title, string text, int timeout)
        {
            if (notifyIcon == null) return;
            notifyIcon.BalloonTipIcon = (ToolTipIcon)icon;
            notifyIcon.BalloonTipTitle = title;
            notifyIcon.BalloonTipText = text;
            notifyIcon.ShowBalloonTip(timeout);
            AppUtils.LogManager.TraceMessage("Balloon: {0} {1}", title, text);
        }
    }

    public class ActivationProgressEventArgs : EventArgs
    {
        public ActivationProgressEventArgs(int progressValue)
        {
            ProgressValue = progressValue;
        }

        /// <summary>
        /// 0..100.
        /// </summary>
        public int ProgressValue { get; private set; }
    }
}
