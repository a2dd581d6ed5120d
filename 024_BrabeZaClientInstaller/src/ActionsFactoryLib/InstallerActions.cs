/*
 * Carries out each installer command through the WinTun, TAP, split-tunnel and engine installers
 * and turns the outcome into a process exit code. Install and the uninstall commands return 0 or
 * 1, deciding by asking the installers for their state after acting rather than by what the calls
 * returned. Migrate passes the engine's migration result through unchanged, and the remaining
 * commands always return 0. The shared driver installer keeps the WinTun, TAP and split-tunnel
 * failure flags under each device name, while the engine keeps its own flag. Install stops a
 * running engine before touching the drivers and installs the engine last.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Installer.Interfaces;

namespace BrabeZa.Client.Installer.ActionsFactoryLib
{
    /// <summary>
    /// The verbs' work over the installer library: the WinTun, TAP and split-tunnel drivers and the
    /// engine service.
    /// </summary>
    public class InstallerActions : IInstallerActions
    {
        private static readonly ILog Log = LogManager.GetLogger<InstallerActions>();

        /// <summary>
        /// The split-tunnel installer keeps no failure flag of its own; its flag is the driver
        /// installer's flag for the split-tunnel driver's name.
        /// </summary>
        private const string SplitTunnelDeviceName = "brabezasplittunnel";

        private readonly IInstallerEnvironment _env;
        /// <summary>
        /// Used here only for the failure flags; the drivers themselves are handled by the specific
        /// installers.
        /// </summary>
        private readonly IDriverInstaller _driverInstaller;
        private readonly IWinTunInstaller _winTunInstaller;
        private readonly ITAPInstaller _tapInstaller;
        private readonly ISplitTunnelInstaller _splitTunnelInstaller;
        private readonly IEngineInstaller _engineInstaller;
        /// <summary>
        /// Status and ShowFailureFlags write their reports here.
        /// </summary>
        private readonly TextWriter _output;

        public InstallerActions(
            IInstallerEnvironment env,
            IDriverInstaller driverInstaller,
            IWinTunInstaller winTunInstaller,
            ITAPInstaller tapInstaller,
            ISplitTunnelInstaller splitTunnelInstaller,
            IEngineInstaller engineInstaller,
            TextWriter output)
        {
            // Every dependency is required, so a null one throws at construction rather than at
            // the first command.
            _env = env ?? throw new ArgumentNullException(nameof(env));
            _driverInstaller = driverInstaller ?? throw new ArgumentNullException(nameof(driverInstaller));
            _winTunInstaller = winTunInstaller ?? throw new ArgumentNullException(nameof(winTunInstaller));
            _tapInstaller = tapInstaller ?? throw new ArgumentNullException(nameof(tapInstaller));
            _splitTunnelInstaller = splitTunnelInstaller ?? throw new ArgumentNullException(nameof(splitTunnelInstaller));
            _engineInstaller = engineInstaller ?? throw new ArgumentNullException(nameof(engineInstaller));
            _output = output ?? throw new ArgumentNullException(nameof(output));
        }

        /// <summary>
        /// Returns 0 only if the drivers and the engine service are all present at the end.
        /// </summary>
        public int Install()
        {
            // The drivers are installed only after the engine has stopped; that stop is waited on
            // with no time limit.
            if (_engineInstaller.IsStarted())
            {
                _engineInstaller.Stop().Wait();
            }

            // The drivers install in parallel; each task reports whether its driver is present
            // afterwards.
            var winTunTask = Task.Factory.StartNew(() =>
            {
                // Install runs only when the driver is missing. The check that follows becomes the
                // task's result, so a failed install shows up as false unless Install itself
                // throws.
                if (!_winTunInstaller.IsInstalled())
                    _winTunInstaller.Install().Wait();
                return _winTunInstaller.IsInstalled();
            });

            var tapTask = Task.Factory.StartNew(() =>
            {
                if (!_tapInstaller.IsInstalled())
                    _tapInstaller.Install().Wait();
                return _tapInstaller.IsInstalled();
            });

            var stTask = Task.Factory.StartNew(() =>
            {
                // A set split-tunnel failure flag skips the install but not the check that
                // follows, so this task then gives false unless the driver already reports as
                // installed.
                if (!_splitTunnelInstaller.IsInstalled() && !_driverInstaller.IsFailToInstallFlagSet(SplitTunnelDeviceName))
                    _splitTunnelInstaller.Install().Wait();
                return _splitTunnelInstaller.IsInstalled();
            });

            // An exception in any task surfaces here as an AggregateException, and Install then
            // throws instead of returning 1.
            Task.WaitAll(winTunTask, tapTask, stTask);

            // The engine is installed only after every driver task has finished. The wait is
            // capped at 30 seconds, after which the final IsInstalled check decides the result.
            if (!_engineInstaller.IsInstalled())
                _engineInstaller.Install().Wait(TimeSpan.FromSeconds(30));

            // For example, WinTun, TAP and the engine present but the split-tunnel driver skipped
            // by its flag and absent makes stTask false, so the exit code is 1.
            return winTunTask.Result && tapTask.Result && stTask.Result && _engineInstaller.IsInstalled() ? 0 : 1;
        }

        /// <summary>
        /// Removes the engine, the split-tunnel driver, then the WinTun and TAP drivers and the
        /// settings folders.
        /// </summary>
        public int Uninstall()
        {
            // The engine is removed first, then the split-tunnel driver, then WinTun and TAP
            // through InstallerHelper; none of these waits has a time limit.
            _engineInstaller.Uninstall().Wait();
            _splitTunnelInstaller.Remove().Wait();
            InstallerHelper.UninstallApp(_winTunInstaller, _tapInstaller);
            // All four are checked after removal. The split-tunnel part uses
            // IsSplitTunnelDriverPresent, so a disabled driver counts as removed.
            var removed = !_engineInstaller.IsInstalled()
                && !IsSplitTunnelDriverPresent()
                && _winTunInstaller.IsUninstalled()
                && _tapInstaller.IsUninstalled();
            return removed ? 0 : 1;
        }

        /// <summary>
        /// Removes the engine only; the drivers stay for the new version.
        /// </summary>
        public int RemoveForUpgrade()
        {
            // The exit code is the same as UninstallEngine's: 0 once the engine no longer reports
            // as installed.
            return UninstallEngine();
        }

        public int UninstallTAP()
        {
            // The bool from Remove is ignored; only IsUninstalled sets the exit code.
            _tapInstaller.Remove().Wait();
            return _tapInstaller.IsUninstalled() ? 0 : 1;
        }

        public int UninstallWinTun()
        {
            _winTunInstaller.Remove().Wait();
            return _winTunInstaller.IsUninstalled() ? 0 : 1;
        }

        public int UninstallST()
        {
            _splitTunnelInstaller.Remove().Wait();
            // The check is inverted: 1 while the driver is still present, 0 once it is gone or
            // disabled.
            return IsSplitTunnelDriverPresent() ? 1 : 0;
        }

        public int UninstallEngine()
        {
            _engineInstaller.Uninstall().Wait();
            return _engineInstaller.IsInstalled() ? 1 : 0;
        }

        /// <summary>
        /// The migration result is the exit code; the engine is started after a successful one.
        /// </summary>
        public int Migrate()
        {
            // The integer from Migrate becomes the exit code unchanged.
            var migrationResult = _engineInstaller.Migrate();
            Log.Info("MigrateVerb migrate result : " + migrationResult);
            if (migrationResult == 0)
            {
                // Start always returns 0, so an engine that is slow to start does not change the
                // migration's exit code.
                Start();
            }
            return migrationResult;
        }

        public int InstallAndMigrate()
        {
            var result = Install();
            Log.Info("InstallAndMigrateVerb install result : " + result);
            // Migration runs only after a successful install; for example, an install result of 1
            // skips migration and the command returns 1.
            return result == 0 ? Migrate() : result;
        }

        public int FailToInstallEngine()
        {
            // These commands only set a flag and always return 0; the engine has its own flag, and
            // each driver is flagged under its device name through the driver installer.
            _engineInstaller.SetFailToInstallFlag();
            return 0;
        }

        public int FailToInstallWinTun()
        {
            _driverInstaller.SetFailToInstallFlag(_env.WinTunDeviceName);
            return 0;
        }

        public int FailToInstallTAP()
        {
            _driverInstaller.SetFailToInstallFlag(_env.TapDeviceName);
            return 0;
        }

        public int FailToInstallSplitTunnel()
        {
            // This is the same name Install checks, so setting the flag makes the next Install
            // skip the split-tunnel driver.
            _driverInstaller.SetFailToInstallFlag(SplitTunnelDeviceName);
            return 0;
        }

        public int ShowFailureFlags()
        {
            _output.WriteLine("Engine failure flag       : {0}", _engineInstaller.IsFailToInstallFlagSet());
            _output.WriteLine("WinTun failure flag       : {0}", _driverInstaller.IsFailToInstallFlagSet(_env.WinTunDeviceName));
            _output.WriteLine("TAP failure flag          : {0}", _driverInstaller.IsFailToInstallFlagSet(_env.TapDeviceName));
            _output.WriteLine("Split Tunnel failure flag : {0}", _driverInstaller.IsFailToInstallFlagSet(SplitTunnelDeviceName));
            return 0;
        }

        public int ClearFailureFlags()
        {
            // Clears the same four flags that ShowFailureFlags reports.
            _engineInstaller.ClearFailToInstallFlag();
            _driverInstaller.ClearFailToInstallFlag(_env.WinTunDeviceName);
            _driverInstaller.ClearFailToInstallFlag(_env.TapDeviceName);
            _driverInstaller.ClearFailToInstallFlag(SplitTunnelDeviceName);
            return 0;
        }

        public int Status()
        {
            // Each line runs a fresh query; nothing is cached between lines.
            _output.WriteLine("WinTun Installed : {0}", _winTunInstaller.IsInstalled());
            _output.WriteLine("TAP Installed    : {0}", _tapInstaller.IsInstalled());
            _output.WriteLine("ST Installed     : {0}", _splitTunnelInstaller.IsInstalled());
            _output.WriteLine("Engine Installed : {0}", _engineInstaller.IsInstalled());
            _output.WriteLine("Engine Started   : {0}", _engineInstaller.IsStarted());
            _output.WriteLine("Engine Logging   : {0}", _engineInstaller.GetLogging());
            return 0;
        }

        /// <summary>
        /// Only the wait is limited to 30 seconds; net.exe is given up to 60.
        /// </summary>
        public int Start()
        {
            // After 30 seconds Wait returns false without cancelling Start, and 0 is returned
            // either way.
            _engineInstaller.Start().Wait(TimeSpan.FromSeconds(30));
            return 0;
        }

        public int EnableLogging()
        {
            // Only changes the engine's logging setting; Status reads it back through GetLogging.
            _engineInstaller.SetLogging(true);
            return 0;
        }

        public int DisableLogging()
        {
            _engineInstaller.SetLogging(false);
            return 0;
        }

        /// <summary>
        /// The split-tunnel installer reports a disabled driver (store and OEM builds) as installed,
        /// so a removal counts as done whenever the driver is disabled.
        /// </summary>
        private bool IsSplitTunnelDriverPresent()
        {
            // For example, ShouldInstall false with IsInstalled true gives false here, so
            // UninstallST returns 0.
            return _splitTunnelInstaller.ShouldInstall() && _splitTunnelInstaller.IsInstalled();
        }
    }
}
