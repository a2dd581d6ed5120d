/*
 * Reuses the whole TAP installer flow for the DCO driver, changing only the install gate and which
 * driver files are chosen. The base constructor calls GetDriverInformation, so the Win10 or Win11
 * choice is made once, at construction. PlatformServices is already assigned by then, because the
 * base sets it just before that call.
 */
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Utils.Services.Platform;

namespace BrabeZa.Client.Installer.Installers
{
    public class DcoInstaller : TAPInstaller, IDcoInstaller
    {
        public DcoInstaller(
            IInstallerEnvironment env,
            IDriverInstaller driverInstaller,
            IInstallerSettings installerSettings,
            IBuildConfigurationHelper buildConfigurationHelper,
            IPlatformServices platformServices): base(
                env,
                driverInstaller,
                installerSettings,
                buildConfigurationHelper,
                platformServices)
        {
        }

        /// <summary>
        /// The version check affects only ShouldInstall; IsInstalled, Install and Remove still
        /// follow the base enabled flag alone.
        /// </summary>
        public override bool ShouldInstall()
        {
            // Driver supported only on Win10 20H1 and above
            return base.ShouldInstall() && PlatformServices.IsWindowsHigherThan(2004);
        }

        protected override DriverInstallInfo GetDriverInformation(IInstallerEnvironment env)
        {
            var isWin11 = PlatformServices.IsWindows11();
            return new DriverInstallInfo(
                env.DcoDeviceName,
                isWin11 ? env.DcoInfPathWin11 : env.DcoInfPathWin10,
                isWin11 ? env.DcoSysPathWin11 : env.DcoSysPathWin10);
        }
    }
}
