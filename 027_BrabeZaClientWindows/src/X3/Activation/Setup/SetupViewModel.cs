/*
 * View model for the setup screen. It reuses the driver-installer workflow of SetupViewModelBase
 * and adds two things: a link to the buy-subscription page, and clearing the
 * first-time-installation setting after a setup run completes. SetUpVpn will not start while an
 * installation is already running.
 */
using System.Threading.Tasks;

using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Main;

namespace BrabeZa.Client.Windows.X3.Activation.Setup
{
    public class SetupViewModel : SetupViewModelBase, ISetupViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// The installers and services go straight to the base class. The browser and settings are
        /// also kept here for the two added operations.
        /// </summary>
        public SetupViewModel(
            IWinTunInstaller winTunInstaller,
            ITAPInstaller tapInstaller,
            IDcoInstaller dcoInstaller,
            ISplitTunnelInstaller splitTunnelInstaller,
            IApplicationCoreService applicationCoreService,
            IShell shell,
            IUserWebBrowser browser,
            ISettingsService settingsService,
            IInstallerService installerService,
            IBuildConfigurationHelper buildConfigurationHelper)
            : base(
                winTunInstaller,
                tapInstaller,
                dcoInstaller,
                splitTunnelInstaller,
                applicationCoreService,
                shell,
                installerService,
                settingsService,
                buildConfigurationHelper)
        {
            _browser = browser;
            _settingsService = settingsService;
        }

        public void BuyASubscription()
        {
            _browser.OpenUrl(u => u.NotActivatedBuyASubscription);
        }

        public override async Task SetUpVpn()
        {
            // A second call made while an installation is running returns immediately instead of
            // starting another run.
            if (IsPerformingInstallation)
            {
                return;
            }

            await base.SetUpVpn();
            // Set only after the base setup completes; if base.SetUpVpn throws, the flag keeps its
            // previous value.
            _settingsService.IsFirstTimeInstallation = false;
        }
    }
}
