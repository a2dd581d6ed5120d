/*
 * License-expired screen that opens renewal or support pages in the browser and signs out through
 * the shell's state machine. The constructor copies shell.SM into StateMachine.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.SM;


namespace BrabeZa.Client.Windows.X3
{
    public class LicenseExpiredErrorViewModel : StateWithDefaultTransitionViewModel, ILicenseExpiredErrorViewModel
    {
        private readonly IUserWebBrowser _browser;

        public LicenseExpiredErrorViewModel(IUserWebBrowser browser, IShell shell)
        {
            _browser = browser;
            StateMachine = shell.SM;
        }

        /// <summary>
        /// Settable, so replacing it changes which machine SignOut acts on.
        /// </summary>
        public IXvStateMachine StateMachine { get; set; }

        public void BuyNewSubscription()
        {
            _browser.OpenUrl(urls => urls.LoginForLicenseRenewal);
        }

        public void ContactSupport()
        {
            _browser.OpenUrl(urls => urls.HelpLicenseExpired);
        }

        public void SignOut()
        {
            // Uses whatever state the machine is in at call time, not a state captured when this
            // screen was created.
            StateMachine.CurrentState.GetTransition("SignOut").Execute(null);
        }
    }
}
