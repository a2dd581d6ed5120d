/*
 * The last welcome page, which gets its setup behaviour from SetupViewModelBase by passing the
 * installers and services it receives straight to that base class. The only thing it adds is a
 * command that opens the subscription purchase page in the user's web browser.
 */
using System.Windows;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    public class SetUpVpnViewModel : SetupViewModelBase, ISetUpVpnViewModel
    {
        private readonly IUserWebBrowser _browser;

        public SetUpVpnViewModel(IWinTunInstaller winTunInstaller, ITAPInstaller tapInstaller, IDcoInstaller dcoInstaller, ISplitTunnelInstaller splitTunnelInstaller, IApplicationCoreService applicationCoreService, IShell shell, IUserWebBrowser browser, Managers.Settings.ISettingsService settingsService, Managers.IInstallerService installerService, Common.Shared.BuildConfig.IBuildConfigurationHelper buildConfigurationHelper)
            : base(winTunInstaller, tapInstaller, dcoInstaller, splitTunnelInstaller, applicationCoreService, shell, installerService, settingsService, buildConfigurationHelper)
        {
            _browser = browser;
        }

        public void BuyASubscription()
        {
            // The URL is picked from the browser's URL set by a selector rather than given as a
            // string.
            _browser.OpenUrl(u => u.NotActivatedBuyASubscription);
        }
    }
}
