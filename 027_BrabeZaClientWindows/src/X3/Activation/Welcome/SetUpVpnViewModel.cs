using System.Windows;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    public class SetUpVpnViewModel : SetupViewModelBase, ISetUpVpnViewModel
    {
        private readonly IUserWebBrowser _browser;

        public SetUpVpnViewModel(ITAPInstaller tapInstaller, IEngineInstaller engineInstaller, ISplitTunnelInstaller splitTunnelInstaller, IApplicationCoreService applicationCoreService, IShell shell, IUserWebBrowser browser)
            : base(tapInstaller, engineInstaller, splitTunnelInstaller, applicationCoreService, shell)
        {
            _browser = browser;
        }

        public void BuyASubscription()
        {
            _browser.OpenUrl(u => u.NotActivatedBuyASubscription);
        }
    }
}
