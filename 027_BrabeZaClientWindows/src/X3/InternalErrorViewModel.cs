/*
 * Internal-error screen built on the busy-indicator base class. Its ContactUs action opens the
 * error help page through the browser service, choosing the URL with a selector lambda.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Platform.Browsers;


namespace BrabeZa.Client.Windows.X3
{
    public class InternalErrorViewModel : ViewModelWithBusyIndicatorBase
    {
        private readonly IUserWebBrowser _browser;
        private readonly IApplicationCoreService _coreService;
        private readonly IShell _shell;
        private readonly IVpnService _vpnService;

        public InternalErrorViewModel(IUserWebBrowser browser, IApplicationCoreService coreService, IShell shell, IVpnService vpnService)
        {
            _browser = browser;
            _coreService = coreService;
            _shell = shell;
            _vpnService = vpnService;
        }

        public void ContactUs()
        {
            _browser.OpenUrl(u => u.HelpError);
        }
    }
}
