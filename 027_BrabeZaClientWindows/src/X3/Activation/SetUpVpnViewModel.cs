/*
 * Builds the VPN setup step on the shared setup base, which gets the TAP, engine and split tunnel
 * installers. Creating it starts core initialization. The buy command opens the subscription page
 * for accounts not yet activated.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Platform;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class SetUpVpnViewModel : SetupViewModelBase
    {
        private readonly IUserWebBrowser _browser;

        public SetUpVpnViewModel(
            ITAPInstaller tapInstaller,
            IEngineInstaller engineInstaller,
            ISplitTunnelInstaller splitTunnelInstaller,
            IApplicationCoreService applicationCoreService,
            IShell shell,
            IHintsManager hintsManager,
            IUserWebBrowser browser)
            : base(tapInstaller, engineInstaller, splitTunnelInstaller, applicationCoreService, shell)
        {
            _browser = browser;
            // Starts core initialization from status with the flag false as soon as the model is
            // built.
            applicationCoreService.InitFromStatus(false);
        }

        public void BuyASubscription()
        {
            // The lambda selects the subscription URL from the app URLs; the last argument chooses
            // the pouch of the not-activated page.
            BrowserHelper.OpenUrl(_browser, this, u => u.NotActivatedBuyASubscription, Browser.NotActivatedPagePouch);
        }
    }
}
