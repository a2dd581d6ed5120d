/*
 * Regular expired-subscription screen: buying opens an order page chosen by the subscription's
 * purchase type, and entering an activation code follows the default state transition.
 */
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.SM;

    namespace BrabeZa.Client.Windows.X3.Errors
{
    public class SubscriptionExpiredRegularViewModel : StateWithDefaultTransitionViewModel, ISubscriptionExpiredRegularViewModel
    {
        private readonly ISubscriptionService _subscriptionService;
        private readonly IUserWebBrowser _browser;

        public SubscriptionExpiredRegularViewModel(ISubscriptionService subscriptionService, IUserWebBrowser browser)
        {
            _subscriptionService = subscriptionService;
            _browser = browser;
        }

        public void BuyNewSubscription()
        {
            // The switch is on a nullable value, so a missing subscription, like any type other
            // than Android and IOs, falls to the renewal login page.
            switch (_subscriptionService.Subscription?.IapType)
            {
                case IapType.Android:
                    _browser.OpenUrl(u => u.OrderAndroidIap);
                    break;

                case IapType.IOs:
                    _browser.OpenUrl(u => u.OrderIOsIap);
                    break;

                default:
                    _browser.OpenUrl(u => u.LoginForSubscriptionRenewal);
                    break;
            }
        }

        public void EnterActivationCode()
        {
            ExecuteDefaultTransition();
        }
    }
}
