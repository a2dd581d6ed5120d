/*
 * Offers renewal once a subscription has expired, choosing the action from the current
 * subscription's IapType. If no subscription is loaded, the screen asks its conductor to close it.
 * Some cases show the in-app expired error; the rest open the login page in the browser.
 */
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public class SubscriptionExpiredViewModel : Screen, ISubscriptionExpiredViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISubscriptionErrorViewModel _subscriptionError;

        public SubscriptionExpiredViewModel(
            IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            ISubscriptionErrorViewModel subscriptionError)
        {
            _browser = browser;
            _subscriptionService = subscriptionService;
            _subscriptionError = subscriptionError;
        }

        public void Renew()
        {
            var subscription = _subscriptionService.Subscription;

            // There is no IapType to act on, so the notification closes itself.
            if (subscription == null)
            {
                this.TryClose();
                return;
            }

            // Android and None show the expired-subscription error. IOs and every other value,
            // including Unknown, open the Login page.
            switch (subscription.IapType)
            {
                case IapType.Android:
                    _subscriptionError.ShowExpired();
                    break;
                case IapType.IOs:
                    _browser.OpenUrl(x => x.Login);
                    break;
                case IapType.None:
                    _subscriptionError.ShowExpired();
                    break;
                default:
                    _browser.OpenUrl(x => x.Login);
                    break;
            }
        }
    }
}
