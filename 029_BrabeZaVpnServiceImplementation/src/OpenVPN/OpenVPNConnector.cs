/*
 * Starts, watches and stops the openvpn.exe process for one connection at a time. Run enables the
 * TAP or DCO adapter, writes config and credential files, and launches the process. It then blocks
 * while OpenVPNStreamProcessor reads the process output, and parsed states and log lines come back
 * through events into LastStateChange and the log collector. Stop cancels a pending Run, asks the
 * process to exit and waits. When the output ends, Run's finally block disables the adapter,
 * deletes the files and reports NOT_CONNECTED. _runningProcess is shared between these paths under
 * _processCreationLock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using BrabeZa.Common.Networking;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.Common.Shared.IO;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using BrabeZa.VpnService.Implementation.Services;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.OpenVPN;

public class OpenVPNConnector : IOpenVPNConnector
{
    /// <summary>
    /// Passed as the timeout to both SendCtrlC and WaitForExit in Stop.
    /// </summary>
    public const int StopOpenVPNTimeOutMs = 8000;

    private readonly ILogger<OpenVPNConnector> _logger;
    private readonly IDriverService _driverService;
    private readonly IProcessService _processService;
    private readonly IOpenVPNConfigManager _openVPNConfigManager;
    private readonly ILogCollector _logCollector;
    private readonly IOpenVPNStreamProcessor _openVPNStreamProcessor;

    private readonly INetworkHelperService _networkHelperService;

    /// <summary>
    /// The process this connector owns, either started by Run or adopted in the constructor. It is
    /// null when nothing is running, and Run refuses to start while it is set.
    /// </summary>
    private IProcess? _runningProcess;
    /// <summary>
    /// Set by Stop or by a cancelled Run so the next cleanup reports SUCCESS instead of ERROR;
    /// cleanup resets it to false.
    /// </summary>
    private bool _disconnectRequested;
    /// <summary>
    /// Remembers which adapter Run enabled so that cleanup disables the same one.
    /// </summary>
    private AdapterType _adapterType;

    private object _processCreationLock = new object();

    private OpenVPNStateChange _lastStateChange = new OpenVPNStateChange(OpenVPNState.NONE);

    public OpenVPNConnector(ILogger<OpenVPNConnector> logger, IDriverService driverService, IProcessService processService, IOpenVPNConfigManager openVPNConfigManager, IOpenVPNStreamProcessor openVPNStreamProcessor, INetworkHelperService networkHelperService, ILogCollector logCollector)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _driverService = driverService ?? throw new ArgumentNullException(nameof(driverService));
        _processService = processService ?? throw new ArgumentNullException(nameof(processService));
        _openVPNConfigManager = openVPNConfigManager ?? throw new ArgumentNullException(nameof(openVPNConfigManager));
        _openVPNStreamProcessor = openVPNStreamProcessor ?? throw new ArgumentNullException(nameof(openVPNStreamProcessor));
        _networkHelperService = networkHelperService!;
        _logCollector = logCollector ?? throw new ArgumentNullException(nameof(logCollector));

        // Stream events are wired once here, so the parsed output of every Run updates
        // LastStateChange and feeds the diagnostics log.
        _openVPNStreamProcessor.StateChanged += x => { LastStateChange = x; };
        _openVPNStreamProcessor.NewLogLine += logCollector.AddDiagnosticLogLine;

        // Looks for an openvpn process at the plain path first, then at the DCO path, and adopts a
        // match as already connected. Run did not start an adopted process, so its Exited event is
        // the only way cleanup runs for it.
        IProcess? existingProcess = processService.GetProcess("openvpn", GetOpenVpnPath(false)) ?? processService.GetProcess("openvpn", GetOpenVpnPath(true));
        if (existingProcess != null)
        {
            _logger.LogInformation("Existing OpenVPN process detected");

            LastStateChange = new OpenVPNStateChange(OpenVPNState.CONNECTED);

            // Connect to the existing OpenVPN process
            _runningProcess = existingProcess;

            _logCollector.AddDiagnosticLogLine("Connected to Existing OpenVPN Process");
            _runningProcess.EnableRaisingEvents = true;
            _runningProcess.Exited += OpenVPNProcessExited;
        }
    }

    public event Action<OpenVPNStateChange>? ConnectionStateChanged;

    public OpenVPNStateChange LastStateChange
    {
        get => _lastStateChange;
        private set
        {
            // Value equality from OpenVPNStateChange suppresses repeats. Run sets
            // CONNECTING/SUCCESS, and later progress lines that produce the same pair do not raise
            // the event again.
            if (!Equals(_lastStateChange, value))
            {
                _logger.LogInformation($"OpenVPN state changed: {_lastStateChange.NewState} => {value.NewState}, reason: {value.Reason}");
                _lastStateChange = value;
                ConnectionStateChanged?.Invoke(value);
            }
        }
    }

    public void Run(OpenVPNConfig config, int retryCount, OvpnSettings ovpnSettings, CancellationTokenSource? cancellationTokenSource = null)
    {
        _adapterType = ovpnSettings.UseDco ? AdapterType.DCO : AdapterType.TAP;
        
        _logger.LogDebug("Running OpenVPN connector...");

        if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
        {
            _logger.LogInformation("Not starting OpenVPN connection. Operation has been cancelled");

            return;
        }

        // Only the check is locked. If a process is already running, the call returns before the
        // try, so no cleanup runs and the current state is left unchanged.
        lock (_processCreationLock)
        {
            if (_runningProcess != null)
            {
                _logger.LogError("A process is still ran by the connector. Please ensure to disconnect first.");

                return;
            }
        }

        try
        {
            LastStateChange = new OpenVPNStateChange(OpenVPNState.CONNECTING, OpenVPNStateReason.SUCCESS);
            _logCollector.NewConnectionAttempt(config, retryCount);

            _logger.LogDebug("Running OpenVPN from path: {OpenVpnPath}", GetOpenVpnPath(ovpnSettings.UseDco));

            if (ovpnSettings.UseDco)
            {
                _driverService.EnableDcoAdapter();
            }
            else
            {
                _driverService.EnableTapAdapter();
            }

            _logger.LogDebug("Enabled adapter");

            // Returning here still passes through finally, which disables the adapter and reports
            // NOT_CONNECTED with reason ERROR because no disconnect was requested.
            bool metricSetSuccessful = _networkHelperService.SetInterfaceMetric(_adapterType, 5);
            if (!metricSetSuccessful)
            {
                _logger.LogError("Failed to set interface metric");
                return;
            }

            _logger.LogDebug("Metric set to adapter {AdapterType}", _adapterType);

            DiskLocation config_file_path = _openVPNConfigManager.SaveConfig(config.ConfigString, config.IsTCPProtocol, ovpnSettings.UseDco);
            DiskLocation credentials_file_path = _openVPNConfigManager.SaveCredentials(config.EndpointUsername, config.EndpointPassword);

            // The credentials are given by file name only, so openvpn resolves them against the
            // directory set by --cd.
            string command_args = $"--cd \"{config_file_path.Directory}\" --config \"{config_file_path}\" --auth-user-pass \"{credentials_file_path.FileName}\"";
            if (ovpnSettings.UseDco)
            {
                command_args += " --windows-driver brabeza-ovpn-dco";
            }

            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = GetOpenVpnPath(ovpnSettings.UseDco),
                WorkingDirectory = config_file_path.Directory,
                Arguments = command_args,
                CreateNoWindow = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            startInfo.EnvironmentVariables["srcpath"] = config_file_path.Directory;

            // A Stop that arrives while the files are being prepared cancels here. Marking the
            // disconnect as requested makes the cleanup in finally report SUCCESS.
            if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
            {
                _disconnectRequested = true;
                _logger.LogInformation("Not starting OpenVPN process. Operation has been cancelled");

                return;
            }

            _logger.LogDebug("Starting OpenVPN process");

            lock (_processCreationLock)
            {
                _runningProcess = _processService.Start(startInfo);
            }

            // Blocks until the process output ends, which is how Run waits for the connection to
            // finish. A null process gives a null stream, which Process catches and logs. The
            // finally block then runs cleanup once for this Run.
            _openVPNStreamProcessor.Process(_runningProcess?.StandardOutput);
        }
        catch (Exception ex)
        {
            _logger.LogError($"Error running connector: {ex}");
        }
        finally
        {
            OpenVPNProcessExited();
        }
    }

    public bool Stop(CancellationTokenSource? cancellationTokenSource = null)
    {
        _logger.LogDebug("Stop requested for OpenVPN process");

        bool success = false;

        // Try to cancel connecting operation
        if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
        {
            _logger.LogWarning("Another disconnect process is ongoing. Returning");
            return true;
        }

        // Cancelling lets a Run that is still preparing stop at its cancellation check instead of
        // starting a process.
        cancellationTokenSource?.Cancel();

        lock (_processCreationLock)
        {
            // Nothing to stop, which counts as success.
            if (_runningProcess == null)
            {
                _logger.LogWarning($"OpenVPN is not connected ({LastStateChange.NewState})");

                return true;
            }
        }

        IProcess openVPNProcess = _runningProcess;
        // If the process has already exited, signalling is skipped and the method returns false
        // while still clearing _runningProcess.
        if (!openVPNProcess.HasExited)
        {
            LastStateChange = new OpenVPNStateChange(OpenVPNState.DISCONNECTING, OpenVPNStateReason.SUCCESS);

            _logger.LogWarning($"Attempting to kill openvpn process [{openVPNProcess.Id}]");

            try
            {
                // Set before signalling so the cleanup after the exit reports SUCCESS.
                _disconnectRequested = true;

                // Ctrl+C is tried first, and the process is killed only when SendCtrlC returns
                // false. Either way, the result is whether the process exited within
                // StopOpenVPNTimeOutMs.
                success = _processService.SendCtrlC(openVPNProcess, StopOpenVPNTimeOutMs);
                if (!success)
                {
                    _processService.Kill(openVPNProcess);
                }
                success = _processService.WaitForExit(openVPNProcess, StopOpenVPNTimeOutMs);

                _logger.LogWarning($"OpenVPN process [{openVPNProcess.Id}] exit success: {success}");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error killing OpenVPN process");

                success = false;
            }
        }

        lock (_processCreationLock)
        {
            // Cleared here as well, so a new Run can start even before the cleanup in Run's
            // finally block has run.
            _runningProcess = null;
        }

        return success;
    }

    /// <summary>
    /// Exited handler, subscribed only for a process adopted in the constructor. It unsubscribes
    /// before cleanup so it cannot run twice for that process.
    /// </summary>
    private void OpenVPNProcessExited(object? arg1, EventArgs arg2)
    {
        lock (_processCreationLock)
        {
            if (_runningProcess != null)
            {
                _runningProcess.Exited -= OpenVPNProcessExited;
            }
        }

        OpenVPNProcessExited();
    }

    /// <summary>
    /// Shared cleanup for both exit paths. The reason comes from _disconnectRequested: an exit
    /// after Stop gives NOT_CONNECTED/SUCCESS, and an unrequested one gives NOT_CONNECTED/ERROR.
    /// Resetting the flag afterwards keeps it from carrying into the next attempt.
    /// </summary>
    private void OpenVPNProcessExited()
    {
        _logger.LogInformation("OpenVPN process exited");

        if (_adapterType == AdapterType.TAP)
        {
            _driverService.DisableTapAdapter();
        }
        else if (_adapterType == AdapterType.DCO)
        {
            _driverService.DisableDcoAdapter();
        }

        _openVPNConfigManager.DeleteConfigFiles();

        _runningProcess = null;
        LastStateChange = new OpenVPNStateChange(OpenVPNState.NOT_CONNECTED, _disconnectRequested ? OpenVPNStateReason.SUCCESS : OpenVPNStateReason.ERROR);
        _disconnectRequested = false;
    }
    
    /// <summary>
    /// Resolves openvpn.exe next to the running assembly, or inside its openvpn27 subfolder when
    /// useDco is true. A null directory falls back to a relative path.
    /// </summary>
    private string GetOpenVpnPath(bool useDco)
    {
        var dirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        if (useDco)
        {
            dirPath = Path.Combine(dirPath ?? string.Empty, "openvpn27");
        }
        
        var ovpnPath = Path.Combine(dirPath ?? string.Empty, "openvpn.exe");

        return ovpnPath;
    }
}
