/*
 * View models for two sign-in error dialogs. Each one passes the preferences service to the shared
 * dialog base and opens its own support page in the user's browser.
 */
using System;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.Activation.SignIn.Errors
{
    public class NetworkErrorDialogViewModel : GenericDialogViewModelBase, INetworkErrorDialogViewModel
    {
        private readonly IUserWebBrowser _browser;

        public NetworkErrorDialogViewModel(IPreferencesService prefs, IUserWebBrowser browser)
            : base(prefs)
        {
            // A null browser fails here, at construction, rather than later when support is
            // requested.
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        public void ContactSupport()
        {
            _browser.OpenUrl(x => x.ContactSupportNetwork);
        }
    }

    public class InvalidCodeDialogViewModel : GenericDialogViewModelBase, IInvalidCodeDialogViewModel
    {
        private readonly IUserWebBrowser _browser;

        public InvalidCodeDialogViewModel(IPreferencesService prefs, IUserWebBrowser browser)
            : base(prefs)
        {
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        public void ContactSupport()
        {
            // This opens the sign-in support link, unlike the network dialog, which opens the
            // network support link.
            _browser.OpenUrl(x => x.ContactSupportSignIn);
        }
    }
}
