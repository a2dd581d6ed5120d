/*
 * Runs the installer executable with a mode word and optional flags, either to install or to start
 * the app's Windows service, and maps the outcome to Success, Failed or Canceled. Install builds
 * its argument string from testing, preference and OEM settings. StartService launches the
 * installer only when the service controller reports Stopped. Both go through CallExe, which
 * blocks until the process exits and treats a declined elevation prompt as Canceled.
 */
using Common.Logging;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Engine.Services;
using System;
using BrabeZa.Client.Windows.Framework.UAC;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.ServiceProcess;

namespace BrabeZa.Client.Windows.Managers
{
    public class InstallerService : IInstallerService
    {
        private static readonly ILog Log = LogManager.GetLogger<InstallerService>();

        private const string InstallerName = "BrabeZa-Installer.exe";
        private const string ServiceName = "BrabeZa App Service";
        /// <summary>
        /// Win32 code raised when the user declines the elevation prompt; CallExe maps it to
        /// Canceled rather than Failed.
        /// </summary>
        private const int ERROR_CANCELLED = 1223;

        private readonly ISettingsService _settingsService;
        private readonly IPreferencesService _preferencesService;

        public InstallerService(ISettingsService settingsService, IPreferencesService preferencesService)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
        }

        public InstallerCallResult Install()
        {
            // The testing flag swaps the mode word, so the installer is asked to crash instead of
            // install.
            var mode = _settingsService.Testing.CrashInstaller
                ? "crash"
                : "install";

            // Null preferences count as disabled. Unset flags stay null and are filtered out
            // before joining.
            var enableSoldavelParam = _preferencesService.Preferences?.EnableSoldavel == true
                ? "--enable-soldavel"
                : null;

            var enableLoggingParam = _preferencesService.Preferences?.EnableLogging == true
                ? "--enable-logging"
                : null;

            var oemParam = _settingsService.Oem.IsOem && _settingsService.Oem.IsOriginalVersion ? "--oem" : null;

            // Example: logging on, an original OEM install and the other options off give "install
            // --enable-logging --oem".
            var args = String.Join(" ", new[] { mode, enableSoldavelParam, enableLoggingParam, oemParam }.Where(x => x != null));

            return CallExe(InstallerName, args);
        }

        public InstallerCallResult StartService()
        {
            // Reading Status throws for a service that does not exist, and nothing here catches
            // that.
            var serviceController = new ServiceController(ServiceName);

            if (serviceController.Status == ServiceControllerStatus.Stopped)
            {
                string args = "startService";
                return CallExe(InstallerName, args);
            }

            // Because there's only one reason not to call StartService():
            // the service is already running.
            return InstallerCallResult.Canceled;
        }

        private InstallerCallResult CallExe(string path, string args)
        {
            Log.Info($"Calling {path} {args}");

            try
            {
                // The runas verb requests elevation only through shell execute. When the process
                // is already elevated, shell execute is turned off, so the exe starts directly
                // without a prompt.
                var psi = new ProcessStartInfo
                {
                    FileName = path,
                    Arguments = args,
                    Verb = "runas",
                    CreateNoWindow = true,
                    UseShellExecute = !IsElevated()
                };

                var process = new Process { StartInfo = psi, EnableRaisingEvents = true };

                process.Start();
                // Blocks the calling thread until the installer exits; exit code 0 is the only
                // success.
                process.WaitForExit();

                Log.Info($"Process exited with code {process.ExitCode}");

                return process.ExitCode == 0 ? InstallerCallResult.Success : InstallerCallResult.Failed;
            }
            catch (Win32Exception ex) when (ex.NativeErrorCode == ERROR_CANCELLED)
            {
                return InstallerCallResult.Canceled;
            }
            catch (Exception ex)
            {
                Log.Error("Process call failed with error", ex);
                return InstallerCallResult.Failed;
            }
        }

        private bool IsElevated()
        {
            try
            {
                return UACHelper.IsProcessElevated();
            }
            catch (Exception ex)
            {
                Log.Error("Error checking process is elevated", ex);
                // A failed check counts as not elevated, which keeps shell execute and the runas
                // prompt.
                return false;
            }
        }
    }
}
