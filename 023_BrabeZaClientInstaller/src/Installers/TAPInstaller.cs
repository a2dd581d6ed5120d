/*
 * Wraps DriverInstaller for one driver, described by a DriverInstallInfo built once in the
 * constructor. An enabled flag, false for store builds and OEM installs, short-circuits every
 * operation: when disabled, the checks and SetMTU report true, Remove reports success and Install
 * completes at once. DcoInstaller derives from it and changes only ShouldInstall and the driver
 * information.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Utils.Services.Platform;

namespace BrabeZa.Client.Installer.Installers
{
    public class TAPInstaller : ITAPInstaller
    {
        private readonly IDriverInstaller _driverInstaller;
        /// <summary>
        /// Protected so overrides can query the Windows version; it is assigned before
        /// GetDriverInformation runs.
        /// </summary>
        protected readonly IPlatformServices PlatformServices;
        private readonly DriverInstallInfo _driverInfo;
        private readonly bool _isEnabled;

        public TAPInstaller(
            IInstallerEnvironment env,
            IDriverInstaller driverInstaller,
            IInstallerSettings installerSettings,
            IBuildConfigurationHelper buildConfigurationHelper,
            IPlatformServices platformServices)
        {
            if(env is null)
            {
                throw new ArgumentNullException(nameof(env));
            }

            _driverInstaller = driverInstaller ?? throw new ArgumentNullException(nameof(driverInstaller));
            PlatformServices = platformServices;
            // Virtual call from the constructor: an override runs before its own class's
            // constructor body, so it may rely only on PlatformServices, set just above.
            _driverInfo = GetDriverInformation(env);

            if(buildConfigurationHelper.IsMsStore)
            {
                _isEnabled = false;
                return;
            }

            _isEnabled = !installerSettings.IsOem;
        }

        public virtual bool ShouldInstall()
        {
            return _isEnabled;
        }

        public bool IsInstalled()
        {
            return 
                !_isEnabled
                || _driverInstaller.IsInstalled(_driverInfo.DeviceName, _driverInfo.SysPath);
        }

        public bool IsUninstalled()
        {
            return
                !_isEnabled
                || _driverInstaller.IsUninstalled(_driverInfo.DeviceName);
        }

        public Task<bool> Remove()
        {
            return
                !_isEnabled
                ? Task.FromResult(true)
                : _driverInstaller.Remove(_driverInfo.DeviceName);
        }

        public Task Install()
        {
            return
                !_isEnabled
                ? Task.CompletedTask
                : _driverInstaller.Install(_driverInfo.DeviceName, _driverInfo.InfPath);
        }

        /// <summary>
        /// Disabled counts as success; otherwise true only when netsh set the MTU.
        /// </summary>
        public bool SetMTU()
        {
            return
                !_isEnabled
                || _driverInstaller.SetMTU(_driverInfo.DeviceName);
        }

        protected virtual DriverInstallInfo GetDriverInformation(IInstallerEnvironment env)
        {
            return new DriverInstallInfo(env.TapDeviceName, env.TapInfPath, env.TapSysPath);
        }
    }
}
