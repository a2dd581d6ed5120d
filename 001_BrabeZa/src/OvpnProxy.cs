/*
 * Runs openvpn.exe as a child process for one server and turns its output into events. Connect
 * writes the server's config text to config.ovpn in the app data directory, builds the command
 * line and starts the process. Each output line is then re-raised raw, logged, fed to
 * OvpnProgressNotifier for percent updates and fed to OvpnOutputParser for typed events. A named
 * manual-reset handle, whose name is also passed to OpenVPN through --service, is reset on Connect
 * and set on Disconnect. A test mode can make Connect raise a synthetic event instead of starting
 * anything.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

using AppUtils;
using BrabeZa.Properties;

namespace BrabeZa
{
    public class OvpnProxy : IDisposable
    {
        // OvpnProxy starts a separate OpenVPN process.
        // It's being used to show real-time 'CONNECTING' progress
        // Progress-related data comes via the output pipe
        // 'OvpnProgressNotifier' reports the 'CONNECTING' progress
        private const string ExitEventName = "ovpex";

        /// <summary>
        /// Defaults to None; SetTestMode with no argument also sets None.
        /// </summary>
        private EUnitsTestMode _unitsTestMode;
        private ChildProcess _process;
        private readonly EventWaitHandle _exitEvent;
        private readonly OvpnOutputParser _outputParser;
        private readonly OvpnProgressNotifier _progressNotifier;

        /// <summary>
        /// Set true by a parsed EstablishingTcpConnection event and false by
        /// TcpConnectionEstablished or a new process start; Disconnect only terminates the process
        /// while it is true.
        /// </summary>
        private bool _tcpConnEstablishingInProgress;
        /// <summary>
        /// Computed by InitOvpnProcessParams and read by StartOvpnProcess, so both must run in that
        /// order.
        /// </summary>
        private string _opvnPath;
        private string _paramsStr;

        public void SetTestMode(EUnitsTestMode unitsTestMode = EUnitsTestMode.None)
        {
            _unitsTestMode = unitsTestMode;
        }

        public event EventHandler<DataEventArgs> OutputReceived;
        public event EventHandler<OvpnEventArgs> ProxyEvent;
        public event EventHandler<ProgressEventArgs> ProxyProgress;

        public OvpnProxy()
        {
            // Created unsignaled; because it is named, an existing handle with the same name is
            // opened rather than a new one created.
            _exitEvent = new EventWaitHandle(false, EventResetMode.ManualReset, ExitEventName);

            _outputParser = new OvpnOutputParser();
            _outputParser.EventReceived += OutputParser_EventReceived;

            _progressNotifier = new OvpnProgressNotifier();
            // Re-raises the notifier's percent with this proxy as the sender.
            _progressNotifier.ProgressUpdated += (s, e) => {
                if (ProxyProgress != null)
                    ProxyProgress(this, new ProgressEventArgs(e.Percent));
            };
        }

        public void Connect(Server config, ServerProtocol protocol)
        {
            // Cleared first so a signal left by an earlier Disconnect does not reach the new
            // OpenVPN process.
            _exitEvent.Reset();

            // Don't call SetTestMode for real from the release build!
            // Forgotten SetTestMode call will make a serious problem when we release the product
            if ((_unitsTestMode == EUnitsTestMode.AutomaticProtocolTcp || _unitsTestMode == EUnitsTestMode.AutomaticProtocolL2tpIpsec || _unitsTestMode == EUnitsTestMode.AutomaticProtocolSstp) &&
                protocol == ServerProtocol.udp)
            {
                // Don't start openvpn process for UDP connections if automatic protocol (TCP / L2TPIPsec / SSTP) selected
                if (ProxyEvent != null)
                    ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.Disconnected, true));
                return;
            }

            // Example: with AutomaticProtocolSstp and a tcp server, DisconnectedByUnitsTest is
            // raised and no process starts; with the same mode and a udp server, the earlier check
            // raises Disconnected instead.
            if ((_unitsTestMode == EUnitsTestMode.AutomaticProtocolL2tpIpsec || _unitsTestMode == EUnitsTestMode.AutomaticProtocolSstp) &&
                protocol == ServerProtocol.tcp)
            {
                // Don't start openvpn process for TCP connections if L2TPIPsec / SSTP selected
                if (ProxyEvent != null)
                    ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.DisconnectedByUnitsTest, true));
                return;
            }

            // emulate OpenVPN output
            if (_unitsTestMode == EUnitsTestMode.InvalidTapDriver)
            {
                // InvalidTapDriver raises only this event, so no config file is written and no
                // process is created.
                if (ProxyEvent != null)
                    ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.InvalidTapDriverVersion, true));
            }
            else
            {
                StartOvpn(config);
            }
        }

        /// <summary>
        /// Signals the shared handle first, so OpenVPN is asked to exit even when Terminate is
        /// skipped.
        /// </summary>
        public void Disconnect(bool terminateProcess = true)
        {
            _exitEvent.Set();
            // it's ok not to terminate process here since it will exit as connection dies
            // but let's terminate it just for sure - for example, if OpenVPN freezed

            // we can terminate only if OpenVPN is in initialization
            // intermediate call to Terminate may break OpenVPN process and we will need to reinstall client
            if (_tcpConnEstablishingInProgress && terminateProcess)
                _process.Terminate();
        }

        private static void WriteConfigFile(Server config, string cfgFile, string dir)
        {
            // Builds the path as dir plus a backslash plus the file name, e.g. dir "C:\d" and
            // "config.ovpn" give "C:\d\config.ovpn".
            var cfgPath = String.Format("{0}\\{1}", dir, cfgFile);
            // Removes any config left by a previous connection before the new one is written.
            File.Delete(cfgPath);

            using (var sw = new StreamWriter(cfgPath))
            {
                // Converts LF to CRLF, so "a\nb" is written as "a\r\nb".
                var value = config.Value.Replace("\n", "\r\n");
                sw.Write(value);
                sw.Close();
            }
        }

        /// <summary>
        /// Example: a tcp server with port 443 and no proxy yields "--service ovpex 0 --cd "dir"
        /// --config config.ovpn --remote &lt;ip&gt; 443 --win-sys env --connect-retry-max 1
        /// --remap-usr1 SIGTERM --connect-timeout 90".
        /// </summary>
        private static string GetParamsStr(Server config, string cfgFile, string dir)
        {
            var ovpnParams = new StringBuilder();

            ovpnParams.Append("--service ");
            ovpnParams.Append(ExitEventName);
            ovpnParams.Append(" 0");

            ovpnParams.AppendFormat(" --cd \"{0}\" --config {1}", dir, cfgFile);

            ovpnParams.AppendFormat(" --remote {0} {1}", config.ip, config.port);

            ovpnParams.Append(" --win-sys env"); // may consume time to retrieve environment variables in Win 2003/Vista/Win7

            // Only tcp servers get the retry, signal remap, timeout and proxy options; udp gets
            // none of these.
            if (config.protocol == ServerProtocol.tcp)
            {
                ovpnParams.Append(" --connect-retry-max 1 --remap-usr1 SIGTERM --connect-timeout 90");

                if (Settings.Default.DetectProxy)
                {
                    // Looks up a proxy for an http URL built from the server ip and port; when the
                    // lookup returns null, no --http-proxy option is added.
                    var proxy = HttpUtil.GetProxy(String.Format("http://{0}:{1}", config.ip, config.port));
                    if (proxy != null)
                    {
                        var uri = proxy.Address;
                        ovpnParams.AppendFormat(" --http-proxy {0} {1}", uri.Host, uri.Port);
                    } 
                }
            }

            // Only logs whether AES and hardware AES support are present; the parameter string is
            // not changed.
            if (config.Value.Contains("cipher aes"))
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("AES cipher is used");
                var aesniSupported = AppUtils.IsAesNiSupports;
                AppUtils.LogManager.LogCommonAndTraceMessage("AES hardware acceleration is {0}used",
                                                            aesniSupported ? "" : "not ");
            }

            return ovpnParams.ToString();
        }

        private static string GetOvpnPath()
        {
            // Points to openvpn.exe inside the application's bin directory.
            var ovpnPath = String.Format(@"{0}\openvpn.exe", MainForm.AppBinDir);

            AppUtils.LogManager.TraceMessage("OpenVPN path: {0}", ovpnPath);

            return ovpnPath;
        }

        private void StartOvpn(Server config)
        {
            InitOvpnProcessParams(config);

            StartOvpnProcess();
        }

        private void InitOvpnProcessParams(Server config)
        {
            var appDir = MainForm.AppDataDir;

            _opvnPath = GetOvpnPath();
            // The parameters are built before the directory is checked; config.ovpn is only
            // referenced here and is written afterwards.
            _paramsStr = GetParamsStr(config, "config.ovpn", appDir);
            // The directory must exist before WriteConfigFile opens its StreamWriter there.
            if ( !Directory.Exists(appDir) )
            {
                Directory.CreateDirectory(appDir);
            }
            WriteConfigFile(config, "config.ovpn", appDir);
        }

        private void StartOvpnProcess()
        {
            // Each start creates a new ChildProcess and attaches its handlers, replacing the
            // reference held by _process.
            _process = new ChildProcess(_opvnPath, _paramsStr);
            _process.Exited += Process_Exited;
            _process.OutputLineReceived += Process_OutputLineReceived;

            // Cleared before Start so a flag left from an earlier process cannot enable Terminate.
            _tcpConnEstablishingInProgress = false;

            _process.Start();
        }

        void OutputParser_EventReceived(object sender, OvpnEventArgs e)
        {
            AppUtils.LogManager.TraceMessage("Event {0} received in OvpnProxy", e.Type);

            // Consumes only the two TCP connection events to track state; every other parsed event
            // is forwarded unchanged through ProxyEvent.
            switch (e.Type)
            {
                case EOvpnEventType.EstablishingTcpConnection:
                    _tcpConnEstablishingInProgress = true;
                    break;                    

                case EOvpnEventType.TcpConnectionEstablished:
                    _tcpConnEstablishingInProgress = false;
                    break;
                    
                default:
                    if (ProxyEvent != null)
                        ProxyEvent(this, e);
                    break;
            }
        }

        /// <summary>
        /// Each line goes, in order, to OutputReceived subscribers, the log, the progress notifier
        /// and the output parser.
        /// </summary>
        private void Process_OutputLineReceived(object sender, DataEventArgs e)
        {
            if (OutputReceived != null)
                OutputReceived(this, new DataEventArgs(e.Data));

            AppUtils.LogManager.LogCommonAndTraceMessage(e.Data);

            _progressNotifier.ParseOutputData(e.Data);
            _outputParser.ParseOutputData(e.Data);
        }

        private void Process_Exited(object sender, EventArgs e)
        {
            AppUtils.LogManager.TraceMessage("OpenVPN process is exited");

            // Raised for every process exit, whether the process was signaled, terminated or
            // stopped by itself.
            if (ProxyEvent != null)
                ProxyEvent(this, new OvpnEventArgs(EOvpnEventType.ProcessExited, true));
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both Dispose and the finalizer end here; the body releases nothing, so the exit handle
        /// and process are not closed by disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        ~OvpnProxy()
        {
            Dispose(false);
        }       
    }
}
