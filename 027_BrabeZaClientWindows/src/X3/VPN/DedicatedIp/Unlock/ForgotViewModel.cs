/*
 * Dialog shown when the user cannot supply an access code. Confirming opens the dedicated IP
 * support page in the user's browser and then runs the base confirmation. The two constructors
 * differ only in the save flags they pass to the base dialog.
 */
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock
{
    public class ForgotViewModel : GenericDialogViewModelBase, IForgotViewModel
    {
        private readonly IUserWebBrowser _browser;

        public ForgotViewModel(IUserWebBrowser browser, IPreferencesService prefs) : base(prefs)
        {
            _browser = browser;
        }

        public ForgotViewModel(IUserWebBrowser browser, IPreferencesService prefs, bool allowSaveResult, bool saveOnCancel) : base(prefs, allowSaveResult, saveOnCancel)
        {
            _browser = browser;
        }

        public override void Confirm()
        {
            _browser.OpenUrl(urls => urls.DedicatedIpSupport);

            base.Confirm();
        }
    }
}
