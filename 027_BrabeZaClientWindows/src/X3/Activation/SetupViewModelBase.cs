/*
 * Checks whether the VPN components (WinTun, TAP, DCO, split tunnel) are installed and, from
 * SetUpVpn, runs the installer service and reports the outcome to the shell's state machine.
 * IsSetUpRequired queries all four installers in parallel and decides which of them the build and
 * OEM settings require. SetUpVpn installs off the UI thread, then re-checks through
 * IsSetUpRequired to choose NotConnected or InstallationError. A subscription made in the
 * constructor ties the hint panel to the hint flag: the panel appears at once and disappears a
 * second after the hint is hidden.
 */
using Common.Logging;
using BrabeZa.Client.Installer.Installers;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Utils;
using System;
using System.Threading.Tasks;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public abstract class SetupViewModelBase : Screen, ISetupViewModelBase
    {
        private readonly IWinTunInstaller _winTunInstaller;
        private readonly ITAPInstaller _tapInstaller;
        private readonly IDcoInstaller _dcoInstaller;
        private readonly ISplitTunnelInstaller _splitTunnelInstaller;
        private readonly IApplicationCoreService _applicationCoreService;
        private readonly IShell _shell;
        private readonly IInstallerService _installerService;
        private readonly ISettingsService _settingsService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private bool _isPerformingInstallation;
        private bool _IsStillInstallingHintPanelVisible;
        private bool _isStillInstallingHintVisible;

        private static readonly ILog Log = LogManager.GetLogger<SetupViewModelBase>();

        protected SetupViewModelBase(
            IWinTunInstaller winTunInstaller,
            ITAPInstaller tapInstaller,
            IDcoInstaller dcoInstaller,
            ISplitTunnelInstaller splitTunnelInstaller,
            IApplicationCoreService applicationCoreService,
            IShell shell,
            IInstallerService installerService,
            ISettingsService settingsService,
            IBuildConfigurationHelper buildConfigurationHelper)
        {
            _winTunInstaller = winTunInstaller;
            _tapInstaller = tapInstaller;
            _dcoInstaller = dcoInstaller;
            _splitTunnelInstaller = splitTunnelInstaller;
            _applicationCoreService = applicationCoreService;
            _shell = shell;
            _installerService = installerService;
            _settingsService = settingsService;
            _buildConfigurationHelper = buildConfigurationHelper;
            // The panel follows the hint flag. Showing is immediate, but hiding waits one second
            // on a pool thread. The setter is then marshalled back through Execute.OnUIThread
            // because the timer runs off the UI thread.
            this.ObserveProperty(x => x.IsStillInstallingHintVisible).Subscribe(isStillInstallingHintVisible =>
            {
                if (isStillInstallingHintVisible)
                {
                    if (!IsStillInstallingHintPanelVisible)
                    {
                        IsStillInstallingHintPanelVisible = true;
                    }
                }
                else
                {
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(1000);
                        Execute.OnUIThread(() =>
                        {
                            IsStillInstallingHintPanelVisible = false;
                        });
                    });
                }
            });
        }

        /// <summary>
        /// Each read starts the four checks again. They run concurrently, and the getter blocks on
        /// their Result values until all four finish.
        /// </summary>
        public bool IsSetUpRequired
        {
            get
            {
                var winTunTask = Task.Factory.StartNew(() => _winTunInstaller.IsInstalled());
                var tapTask = Task.Factory.StartNew(() => _tapInstaller.IsInstalled());
                var dco = Task.Factory.StartNew(() => _dcoInstaller.IsInstalled());
                var splitTunTask = Task.Factory.StartNew(() => _splitTunnelInstaller.IsInstalled());

                Log.Info($"WinTun Installed    : {winTunTask.Result}");
                Log.Info($"TAP Installed    : {tapTask.Result}");
                Log.Info($"SplitTunnel Installed    : {splitTunTask.Result}");
                Log.Info($"Dco Installed    : {dco.Result}");

                // Microsoft Store builds, and OEM builds flagged as the original version, need
                // only WinTun. Every other build needs all four components.
                if (_buildConfigurationHelper.IsMsStore || (_settingsService.Oem.IsOem && _settingsService.Oem.IsOriginalVersion))
                {
                    return !winTunTask.Result;
                }

                return !winTunTask.Result || !tapTask.Result || !splitTunTask.Result || !dco.Result;
            }
        }

        public bool IsPerformingInstallation
        {
            get => _isPerformingInstallation;
            set => this.SetProperty(ref _isPerformingInstallation, value);
        }

        public bool IsStillInstallingHintVisible
        {
            get => _isStillInstallingHintVisible;
            set => this.SetProperty(ref _isStillInstallingHintVisible, value);
        }

        public bool IsStillInstallingHintPanelVisible
        {
            get => _IsStillInstallingHintPanelVisible;
            set => this.SetProperty(ref _IsStillInstallingHintPanelVisible, value);
        }

        public void StillInstallingHintButton()
        {
            // Only the flag is cleared here. The panel itself closes a second later through the
            // constructor's subscription.
            IsStillInstallingHintVisible = false;
        }

        public virtual async Task SetUpVpn()
        {
            // Both flags are set before any work starts, so the UI shows progress even when
            // nothing turns out to need installing.
            IsPerformingInstallation = true;
            IsStillInstallingHintVisible = true;
            // This stays Success when every component is already present, so the finally block
            // then goes straight to the re-check.
            var installerCallResult = InstallerCallResult.Success;
            try
            {
                var winTun = _winTunInstaller.IsInstalled();
                var tap = _tapInstaller.IsInstalled();
                var splitTun = _splitTunnelInstaller.IsInstalled();
                var dco = _dcoInstaller.IsInstalled();

                if (!winTun || !tap || !splitTun || !dco)
                {
                    // The installer runs only if at least one component is missing, and it is
                    // moved to a pool thread so the UI stays responsive.
                    installerCallResult = await Task.Run(() => _installerService.Install());
                }
            }
            finally
            {
                // These steps run even if a check or the install throws. The state-machine update
                // below then still happens before the exception propagates.
                IsPerformingInstallation = false;
                IsStillInstallingHintVisible = false;
                // A canceled install leaves the shell and the state machine untouched.
                if (installerCallResult != InstallerCallResult.Canceled)
                {
                    // The re-check decides the outcome. On success, the shell stops installing,
                    // the status becomes NotConnected and the core service is initialized.
                    // Otherwise the status becomes InstallationError.
                    if (!IsSetUpRequired)
                    {
                        _shell.IsInstalling = false;
                        _shell.SM.ActivateStatusExternally(ApplicationStatus.NotConnected);
                        _applicationCoreService.Initialize();
                    }
                    else
                    {
                        _shell.SM.ActivateStatusExternally(ApplicationStatus.InstallationError);
                    }
                }
            }
        }
    }
}
