/*
 * Runs openvpn.exe from the assembly folder as a child process and turns its lifecycle into
 * OpenVPNStateChange events. Run enables the TAP adapter, writes the config and credentials files,
 * starts the process and then blocks while the stream processor reads its output. Whenever the try
 * block is left, a shared cleanup disables the adapter, deletes the files and reports
 * NOT_CONNECTED. Stop sends Ctrl+C or kills the process, which ends the output and lets Run's
 * cleanup complete. _runningProcess and _disconnectRequested are the state that Run, Stop and the
 * cleanup share.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using BrabeZa.Common.Diagnostics;
using BrabeZa.Common.IO;
using BrabeZa.Common.Networking;
using BrabeZa.Common.Service;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using BrabeZa.VpnService.Implementation.Services;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.OpenVPN
{
    public class OpenVPNConnector : IOpenVPNConnector
    {
        /// <summary>
        /// Timeout in milliseconds, passed in Stop both to the Ctrl+C attempt and to the final wait
        /// for exit.
        /// </summary>
        public const int StopOpenVPNTimeOutMs = 8000;

        #region Fields

        private readonly ILogger<OpenVPNConnector> _logger;
        private readonly IDriverService _driverService;
        private readonly IProcessService _processService;
        private readonly IOpenVPNConfigManager _openVPNConfigManager;
        private readonly ILogCollector _logCollector;
        private readonly IOpenVPNStreamProcessor _openVPNStreamProcessor;
        private readonly INetworkHelperService _networkHelperService;
        /// <summary>
        /// Set when a stop or cancellation has been requested, so that the next cleanup reports
        /// SUCCESS instead of ERROR; the cleanup then resets it.
        /// </summary>
        private bool _disconnectRequested = false;
        /// <summary>
        /// The process this connector owns, or null; Run refuses to start while it is set.
        /// </summary>
        private IProcess _runningProcess;
        /// <summary>
        /// Starts at NONE with no reason, and the first real state report replaces it.
        /// </summary>
        private OpenVPNStateChange _lastStateChange = new OpenVPNStateChange(OpenVPNState.NONE);

        #endregion Fields

        #region Properties and events

        public event Action<OpenVPNStateChange> ConnectionStateChanged;

        public static string OpenVPNPath { get; }

        public OpenVPNStateChange LastStateChange
        {
            get => _lastStateChange;
            private set
            {
                // Relies on the value equality of OpenVPNStateChange, so repeated reports, such as
                // the CONNECTING raised for each progress line, fire ConnectionStateChanged only
                // once.
                if (!Equals(_lastStateChange, value))
                {
                    _logger.LogInformation($"OpenVPN state changed: {_lastStateChange.NewState} => {value.NewState}, reason: {value.Reason}");
                    _lastStateChange = value;
                    ConnectionStateChanged?.Invoke(value);
                }
            }
        }

        #endregion Properties and events

        #region Initialization

        static OpenVPNConnector()
        {
            // openvpn.exe is expected next to this assembly; if the directory is unknown, the path
            // falls back to a bare relative file name.
            var dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            OpenVPNPath = Path.Combine(dir ?? String.Empty, "openvpn.exe");
        }

        public OpenVPNConnector(
            ILogger<OpenVPNConnector> logger,
            IDriverService driverService,
            IProcessService processService,
            IOpenVPNConfigManager openVPNConfigManager,
            IOpenVPNStreamProcessor openVPNStreamProcessor,
            INetworkHelperService networkHelperService,
            ILogCollector logCollector)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _driverService = driverService ?? throw new ArgumentNullException(nameof(driverService));
            _processService = processService ?? throw new ArgumentNullException(nameof(processService));
            _openVPNConfigManager = openVPNConfigManager ?? throw new ArgumentNullException(nameof(openVPNConfigManager));
            _openVPNStreamProcessor = openVPNStreamProcessor ?? throw new ArgumentNullException(nameof(openVPNStreamProcessor));
            _networkHelperService = networkHelperService;
            _logCollector = logCollector ?? throw new ArgumentNullException(nameof(logCollector));

            // Every state the stream processor detects goes through the LastStateChange setter, so
            // duplicate suppression and logging apply to it as well.
            _openVPNStreamProcessor.StateChanged += x => LastStateChange = x;
            _openVPNStreamProcessor.NewLogLine += logCollector.AddDiagnosticLogLine;

            //attempt to attach to an existing connection as fallback
            var openVPN = processService.GetProcess("openvpn", OpenVPNPath);
            // An openvpn process already running from OpenVPNPath is adopted as connected; no Run
            // is reading its output, so its Exited event drives the cleanup instead.
            if (openVPN != null)
            {
                _logger.LogInformation("Existing OpenVPN process detected");
                LastStateChange = new OpenVPNStateChange(OpenVPNState.CONNECTED);
                _runningProcess = openVPN;
                _logCollector.AddDiagnosticLogLine("Connected to Existing OpenVPN Process");
                _runningProcess.EnableRaisingEvents = true;
                _runningProcess.Exited += OpenVPNProcessExited;
            }
        }
        #endregion Initialization

        #region IOperationHandler Implementation

        public void Run(OpenVPNConfig config, int retryCount, CancellationTokenSource cancellationTokenSource = null)
        {
            _logger.LogDebug("Running OpenVPN connector...");
            // Cancellation before setup returns without cleanup, as does the busy check below,
            // because both come before the try block.
            if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
            {
                _logger.LogInformation("Not starting OpenVPN connection. Operation has been cancelled");
                return;
            }

            if (_runningProcess != null)
            {
                _logger.LogError("A process is still ran by the connector. Please ensure to disconnect first.");
                return;
            }

            try
            {
                LastStateChange = new OpenVPNStateChange(OpenVPNState.CONNECTING, OpenVPNStateReason.SUCCESS);
                _logCollector.NewConnectionAttempt(config, retryCount);

                _logger.LogDebug($"Running OpenVPN from path: {OpenVPNPath}");

                // TAP adapter setup
                _driverService.EnableTapAdapter();
                _logger.LogDebug("Enabled TAP adapter");

                // The metric result is only logged, so a failure doesn't stop the connection.
                var setMetricSuccess = _networkHelperService.SetInterfaceMetric(AdapterType.TAP, 5);
                _logger.LogDebug($"Setting metric to TAP adapter result: {setMetricSuccess}");

                // Setting up config file
                var ovpnConfigPath = _openVPNConfigManager.SaveConfig(config.ConfigString, config.IsTCPProtocol);
                var ovpnCredentialsPath = _openVPNConfigManager.SaveCredentials(config.EndpointUsername, config.EndpointPassword);
                // --cd sets openvpn's working folder to the config folder, so the bare credentials
                // file name is resolved there.
                var args = $"--cd {ovpnConfigPath.Directory} --config {ovpnConfigPath} --auth-user-pass {ovpnCredentialsPath.FileName}";
                // Standard output is redirected because the stream processor reads it, and
                // UseShellExecute must be false for redirection to work.
                var processInfo = new ProcessStartInfo
                {
                    FileName = OpenVPNPath,
                    WorkingDirectory = ovpnConfigPath.Directory,
                    Arguments = args,
                    CreateNoWindow = true,
                    RedirectStandardInput = true, // allow to get ctrl+c
                    RedirectStandardOutput = true,
                    UseShellExecute = false
                };

                // A stop that arrived during setup ends here; the flag makes the finally cleanup
                // report SUCCESS and delete the files already written.
                if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
                {
                    _disconnectRequested = true;
                    _logger.LogInformation("Not starting OpenVPN process. Operation has been cancelled");
                    return;
                }

                _logger.LogDebug("Starting OpenVPN process");
                _runningProcess = _processService.Start(processInfo);
                // Process reads until the stream ends, so this call blocks for the life of
                // openvpn; a null process gives a null reader, whose failure Process logs and
                // swallows.
                _openVPNStreamProcessor.Process(_runningProcess?.StandardOutput);

            }
            catch (Exception ex)
            {
                _logger.LogError($"Error running connector: {ex}");
            }
            finally
            {
                // Runs after every path through the try block, including errors and the
                // cancellation return, so each of them ends with the adapter disabled, the files
                // deleted and the state NOT_CONNECTED.
                OpenVPNProcessExited();
            }
        }

        public bool Stop(CancellationTokenSource cancellationTokenSource = null)
        {
            _logger.LogDebug("Stop requested for OpenVPN process");
            var success = false;

            // An already cancelled token is taken as a stop in progress, and true is returned
            // without touching the process.
            if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
            {
                _logger.LogWarning("Another disconnect process is ongoing. Returning");
                return true;
            }

            // Cancelling here lets a Run given the same source quit at its second cancellation
            // check instead of starting openvpn.
            cancellationTokenSource?.Cancel();

            if (_runningProcess == null)
            {
                _logger.LogWarning($"OpenVPN is not connected ({LastStateChange.NewState})");
                return true;
            }

            var openVPNProcess = _runningProcess;
            // If the process has already exited, no signal is sent and success stays false, but
            // the reference is still cleared below.
            if (!openVPNProcess.HasExited)
            {
                LastStateChange = new OpenVPNStateChange(OpenVPNState.DISCONNECTING, OpenVPNStateReason.SUCCESS);
                _logger.LogWarning($"Attempting to kill openvpn process [{openVPNProcess.Id}]");
                try
                {
                    // Set before the signal so the exit cleanup reports SUCCESS, not ERROR.
                    _disconnectRequested = true;
                    // First try to gracefully stop OpenVPN by sending a ctrl+c signal to the console
                    success = _processService.SendCtrlC(openVPNProcess, StopOpenVPNTimeOutMs);

                    // If that didn't work, forcefully kill the OpenVPN process
                    if (!success)
                    {
                        _processService.Kill(openVPNProcess);
                    }

                    // Waited on after both the Ctrl+C path and the kill path, and its result
                    // becomes the return value.
                    success = _processService.WaitForExit(openVPNProcess, StopOpenVPNTimeOutMs);

                    _logger.LogWarning($"OpenVPN process [{openVPNProcess.Id}] exit success: {success}");
                }
                catch (Exception ex)
                {
                    _logger.LogError("Error killing OpenVPN process", ex);
                    success = false;
                }
            }

            // Cleared whatever the outcome, so the busy check in Run no longer blocks a new
            // connection.
            _runningProcess = null;
            return success;
        }

        #endregion IOperationHandler Implementation

        #region IOperationHandler helper methods
        /// <summary>
        /// Handler for the adopted process's Exited event; it unsubscribes before the shared
        /// cleanup so the handler doesn't stay attached.
        /// </summary>
        private void OpenVPNProcessExited(object arg1, EventArgs arg2)
        {
            if (_runningProcess != null)
            {
                _runningProcess.Exited -= OpenVPNProcessExited;
            }

            OpenVPNProcessExited();
        }

        /// <summary>
        /// Shared by Run's finally block and the Exited handler; for an adopted process it is the
        /// only cleanup that runs.
        /// </summary>
        private void OpenVPNProcessExited()
        {
            _logger.LogInformation("OpenVPN process exited");
            _driverService.DisableTapAdapter();
            _openVPNConfigManager.DeleteConfigFiles();
            _runningProcess = null;
            // The reason is SUCCESS after a requested stop and ERROR after an unexpected exit;
            // the flag is then reset for the next run.
            LastStateChange = new OpenVPNStateChange(OpenVPNState.NOT_CONNECTED, new[] { OpenVPNStateReason.SUCCESS, OpenVPNStateReason.ERROR }[_disconnectRequested ? 0 : 1]);
            _disconnectRequested = false;
        }

        #endregion IOperationHandler helper methods
    }
}
