/*
 * Offers three actions on the subscription-expired screen. Two of them open web pages through the
 * browser and use the parent as the owning view when it is IViewAware. The third runs the current
 * state's "newActivationCode" transition, so CurrentState must be assigned before it is used.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3
{
    public class SubscriptionExpiredErrorViewModel : Screen, IStateDriven
    {
        private readonly IUserWebBrowser _browser;

        public SubscriptionExpiredErrorViewModel(IUserWebBrowser browser)
        {
            _browser = browser;
        }

        public void BuyNewSubscription()
        {
            BrowserHelper.OpenUrl(_browser, Parent as IViewAware, u => u.LoginForSubscriptionRenewal);
        }

        public void EnterActivationCode()
        {
            CurrentState.GetTransition("newActivationCode").Execute();
        }

        public IState<ApplicationStatus, IScreen> CurrentState { get; set; }

        public void ContactSupport()
        {
            BrowserHelper.OpenUrl(_browser, Parent as IViewAware, u => u.HelpSubscriptionExpired);
        }
    }
}
