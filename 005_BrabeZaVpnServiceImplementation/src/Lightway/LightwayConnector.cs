/*
 * Runs lightway.exe from the assembly's folder as a child process and hands its standard output to
 * the stream processor, which raises state changes and log lines. Each state change passes through
 * LastStateChange, which drops repeats and re-raises the rest as ConnectionStateChanged. At
 * construction an already running lightway process is adopted and presumed online. Run blocks
 * while the process output is being processed, then reports WIN_LW_EXITED. Stop cancels the shared
 * token so a pending Run will not start, then tries Ctrl+C and falls back to killing.
 */
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using BrabeZa.VpnService.Implementation.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public class LightwayConnector : ILightwayConnector
    {
        private readonly ILogger<LightwayConnector> _logger;
        private readonly ILightwayStreamProcessor _lightwayStreamProcessor;
        private readonly IProcessService _processService;
        private readonly ILightwayConfigManager _lightwayConfigManager;
        private readonly ILogCollector _logCollector;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        /// <summary>
        /// Holds the started or adopted process and is null when there is none; Run refuses to
        /// start while it is set.
        /// </summary>
        private IProcess _runningProcess;
        /// <summary>
        /// The process found at construction; only the Exited handler reads it.
        /// </summary>
        private IProcess _adoptedProcess;
        /// <summary>
        /// Serializes Run's cancellation check and process start against Stop's Cancel. Either Run
        /// sees the cancellation and starts nothing, or _runningProcess is assigned before Stop
        /// reads it.
        /// </summary>
        private readonly object _startLock = new object();

        public static string LightwayPath { get; }

        /// <summary>
        /// Starts at HE_STATE_NONE, so the first different state is always raised.
        /// </summary>
        private LightwayStateChange _lastStateChange = new LightwayStateChange(LightwayState.HE_STATE_NONE);

        /// <summary>
        /// Wait limit passed to both SendCtrlC and WaitForExit.
        /// </summary>
        private const int _stopLightwayTimeOut = 8000;
        public event Action<LightwayStateChange> ConnectionStateChanged;

        public bool IsLightwayRunning => _runningProcess != null;

        /// <summary>
        /// If the assembly location has no directory, the path falls back to a bare "lightway.exe".
        /// </summary>
        static LightwayConnector()
        {
            var applicationLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            LightwayPath = Path.Combine(applicationLocation ?? string.Empty, "lightway.exe");
        }

        public LightwayConnector(
            ILogger<LightwayConnector> logger,
            ILightwayStreamProcessor lightwayStreamProcessor,
            IProcessService processService,
            ILightwayConfigManager lightwayConfigManager,
            ILogCollector logCollector,
            IBuildConfigurationHelper buildConfigurationHelper)
        {
            // buildConfigurationHelper is the one dependency not null-checked, yet Run reads
            // IsRelease from it.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _lightwayStreamProcessor = lightwayStreamProcessor ?? throw new ArgumentNullException(nameof(lightwayStreamProcessor));
            _processService = processService ?? throw new ArgumentNullException(nameof(processService));
            _lightwayConfigManager = lightwayConfigManager ?? throw new ArgumentNullException(nameof(lightwayConfigManager));
            _logCollector = logCollector ?? throw new ArgumentNullException(nameof(logCollector));
            _buildConfigurationHelper = buildConfigurationHelper;

            // Processor states go through the setter so duplicates are filtered and subscribers
            // are notified.
            _lightwayStreamProcessor.StateChanged += x => LastStateChange = x;
            _lightwayStreamProcessor.NewLogLine += _logCollector.AddDiagnosticLogLine;
            // Looks up a running process by the name "lightway" and the full executable path.
            var runningProcess = processService.GetProcess(Path.GetFileNameWithoutExtension(LightwayPath), LightwayPath);
            if (runningProcess != null)
            {
                _logger.LogInformation("Existing lightway process detected");
                // Output of an adopted process is not read, so its state cannot be parsed and is
                // presumed online.
                LastStateChange = new LightwayStateChange(LightwayState.HE_STATE_PRESUMED_ONLINE);
                _runningProcess = runningProcess;
                _adoptedProcess = runningProcess;
                _logCollector.AddDiagnosticLogLine("Connected to Existing Lightway Process");
                // Required for Exited to be raised for the adopted process.
                _runningProcess.EnableRaisingEvents = true;
                _runningProcess.Exited += LightwayProcessExited;
            }
        }

        /// <summary>
        /// The setter compares with the overridden Equals, so ONLINE followed by ONLINE with the
        /// same reason is neither logged nor raised. The event fires on whichever thread sets the
        /// value.
        /// </summary>
        public LightwayStateChange LastStateChange
        {
            get => _lastStateChange;
            private set
            {
                if (!Equals(_lastStateChange, value))
                {
                    _logger.LogInformation($"Lightway state changed: {_lastStateChange.NewState} => {value.NewState}, reason: {value.Reason}");
                    _lastStateChange = value;
                    ConnectionStateChanged?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Blocks the caller until the stream processor returns. The early return sits outside the
        /// try, so a refused Run does not report WIN_LW_EXITED.
        /// </summary>
        public void Run(LightwayConfig config, int retryCount = 0, CancellationTokenSource cancellationTokenSource = null)
        {
            if (_runningProcess != null)
            {
                _logger.LogError("A process is still ran by the connector. Please ensure to disconnect first.");
                return;
            }

            try
            {
                _logCollector.NewConnectionAttempt(config, retryCount);

                // The saved file's path goes in quoted after -c and its folder becomes the working
                // directory; Release builds omit --verbose.
                var configFilePath = _lightwayConfigManager.Save(config);
                var arguments = _buildConfigurationHelper.IsRelease
                    ? $"--use-dpapi --use-wintun -c \"{configFilePath}\""
                    : $"--use-dpapi --use-wintun --verbose -c \"{configFilePath}\"";
                _logger.LogDebug("current argument provided is" + arguments);
                // Redirection requires UseShellExecute false; stdout is read by the stream
                // processor.
                var startInfo = new ProcessStartInfo
                {
                    FileName = LightwayPath,
                    WorkingDirectory = configFilePath.Directory,
                    Arguments = arguments,
                    CreateNoWindow = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false
                };

                bool startAllowed;
                lock (_startLock)
                {
                    // A null token source never blocks the start.
                    startAllowed = cancellationTokenSource == null || !cancellationTokenSource.IsCancellationRequested;
                    if (startAllowed)
                    {
                        _logger.LogDebug("Starting lightway process");
                        _runningProcess = _processService.Start(startInfo);
                    }
                }

                if (startAllowed)
                {
                    // If Start returned null, the processor receives a null stream.
                    _lightwayStreamProcessor.Process(_runningProcess?.StandardOutput);
                }
                else
                {
                    _logger.LogInformation("Not creating lightway process. Operation has been cancelled");
                }

                // Cleared whether or not a process was started, so a later Run is allowed.
                _runningProcess = null;
                _logCollector.AddDiagnosticLogLine("Lightway process has ended.");
            }
            finally
            {
                // Runs even when saving or starting throws, so subscribers always see
                // WIN_LW_EXITED after a Run that got past the running-process check.
                LightwayProcessExited();
            }
        }

        /// <summary>
        /// Returns true when nothing needs stopping; otherwise returns the result of Ctrl+C, or of
        /// the kill and wait.
        /// </summary>
        public bool Stop(CancellationTokenSource cancellationTokenSource = null)
        {
            // An already cancelled token means another Stop holds it, so this call leaves the work
            // to that one.
            if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
            {
                _logger.LogWarning("Another disconnect process is ongoing. Returning");
                return true;
            }

            lock (_startLock)
            {
                // Cancelled under the lock so a Run between its check and its start cannot slip a
                // process in afterwards.
                cancellationTokenSource?.Cancel();
            }
            if (_runningProcess == null)
            {
                _logger.LogWarning($"Lightway is not connected ({LastStateChange.NewState})");
                return true;
            }

            _logCollector.AddDiagnosticLogLine("Attempting to disconnect lightway....");
            // Local copy, because Run clears the field on its own thread once output ends.
            var runningProcess = _runningProcess;
            var success = _processService.SendCtrlC(runningProcess, _stopLightwayTimeOut);
            // Ctrl+C did not end the process within the limit, so it is killed and waited for.
            if (!runningProcess.HasExited)
            {
                _logger.LogWarning($"Attempting to kill lightway process [{runningProcess.Id}]");
                try
                {
                    _processService.Kill(runningProcess);
                    success = _processService.WaitForExit(runningProcess, _stopLightwayTimeOut);
                }
                catch (Exception e)
                {
                    _logger.LogError("Error killing lightway process", e);
                    success = false;
                }
            }

            _runningProcess = null;
            return success;
        }

        /// <summary>
        /// Exit handler for the adopted process only. It unsubscribes and clears _runningProcess
        /// only if the field still refers to the adopted process, so a process started later is
        /// left in place.
        /// </summary>
        private void LightwayProcessExited(object arg1, EventArgs arg2)
        {
            _adoptedProcess.Exited -= LightwayProcessExited;
            Interlocked.CompareExchange(ref _runningProcess, null, _adoptedProcess);
            LightwayProcessExited();
        }

        /// <summary>
        /// Shared by both exit paths; the setter drops a second WIN_LW_EXITED in a row.
        /// </summary>
        private void LightwayProcessExited()
        {
            _logger.LogInformation("Lightway CLI Exited");
            LastStateChange = new LightwayStateChange(LightwayState.WIN_LW_EXITED);
        }
    }
}
