/*
 * Collects diagnostics for support in two ways. One writes logs obtained from the logs user
 * service to a chosen disk location; the other runs a batch file from the program folder with
 * elevation and reports whether it exited with code 0. Both run their blocking work on the thread
 * pool through Task.Run.
 */
#nullable enable

using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services.Processes;

namespace BrabeZa.Client.Windows.Managers.Logging
{
    public class LogCollectorService : ILogCollectorService
    {
        private static readonly ILog Log = LogManager.GetLogger<LogCollectorService>();
        private readonly IProcessService _processService;
        private readonly IDiskIOService _diskIoService;
        private readonly ILogsUserService _logsUserService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        public LogCollectorService(
            IProcessService processService,
            IDiskIOService diskIoService,
            ILogsUserService logsUserService,
            IBuildConfigurationHelper buildConfigurationHelper)
        {
            _processService = processService ?? throw new ArgumentNullException(nameof(processService));
            _diskIoService = diskIoService ?? throw new ArgumentNullException(nameof(diskIoService));
            _logsUserService = logsUserService ?? throw new ArgumentNullException(nameof(logsUserService));
            _buildConfigurationHelper = buildConfigurationHelper ?? throw new ArgumentNullException(nameof(buildConfigurationHelper));
        }

        public async Task WriteDiagnosticsLogAsync(DiskLocation location)
        {
            await Task.Run(() =>
            {
                try
                {
                    Log.Debug("Getting Logs");

                    // Local logs are requested only for the QA beta, QA release and beta build
                    // configurations.
                    bool includeSoldavelLocalLogs = _buildConfigurationHelper.BuildConfig
                        .IsOneOf(BuildConfiguration.QaBeta, BuildConfiguration.QaRelease, BuildConfiguration.Beta);

                    var logs = _logsUserService.GetLogs(includeSoldavelLocalLogs);
                    _diskIoService.WriteAllText(location, logs);
                    Log.Debug("Persisted");
                }
                catch (Exception e)
                {
                    // On any failure the exception text is written to the same location instead,
                    // so the file is written either way.
                    Log.ErrorFormat("Unable to connect to engine for the logs", e);
                    _diskIoService.WriteAllText(location, e.ToString());
                }
            });
        }

        public async Task<bool> GetDiskLogsAsync(string fileVersion)
        {

            // Captured by the Task.Run lambda and read after the await, which completes only when
            // the lambda has finished.
            var isSuccess = false;
            await Task.Run(() =>
            {
                Log.Debug("Entered GetDiskLogsAsync");
                // Only a Win32Exception matching the filter is swallowed and leads to false; any
                // other exception escapes the task and is rethrown from the await.
                try
                {
                    // The script path is built in the brabeza-ui folder of the program area; a
                    // missing file is logged and counts as failure.
                    var logCollectsFromCommonOrFromContent = new DiskLocation(DiskArea.Program, "brabeza-ui", "LogCollector.bat");
                    if (_diskIoService.IsFileExists(logCollectsFromCommonOrFromContent))
                    {
                        Log.Debug("Starting LogCollector");
                        // The app version is passed as a --appversion argument, and disposing the
                        // process object releases it after the exit code has been read.
                        using (var process = _processService.StartProcessSilentlyElevated(logCollectsFromCommonOrFromContent.ToString(), "--appversion " + fileVersion))
                        {
                            // Blocks the pool thread until the script ends, because the exit code
                            // is only available after exit.
                            process.WaitForExit();
                            if (process.ExitCode == 0)
                            {
                                Log.Debug("Exit code is 0");
                                isSuccess = true;
                            }
                            else
                            {
                                // A non-zero exit code is logged and leaves isSuccess false.
                                Log.Error($"Failed to collect logs: exit code is {process.ExitCode}");
                            }
                        }
                    }
                    else
                    {
                        Log.Error($@"File couldn't find on the disk {logCollectsFromCommonOrFromContent}");
                    }
                }
                catch (Win32Exception ex) when (ex.ErrorCode == unchecked((int)(0x80004005)))
                {
                    // The operation was canceled by the user. UAC answer is NO
                    Log.Debug("UAC answer is NO");
                }
            });

            Log.Debug($"isSuccess is {isSuccess}");
            return isSuccess;
        }
    }
}
