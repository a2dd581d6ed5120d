/*
 * Offers renewal for a subscription nearing its end. The notifications conductor fills in the
 * remaining time through ExpiringViewModel before showing it. Renew chooses a browser page from
 * the current subscription's IapType, or closes the screen when no subscription is loaded.
 */
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public class SubscriptionExpiringViewModel : ExpiringViewModel, ISubscriptionExpiringViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISubscriptionService _subscriptionService;

        public SubscriptionExpiringViewModel(IUserWebBrowser browser, ISubscriptionService subscriptionService)
        {
            _browser = browser;
            _subscriptionService = subscriptionService;
        }

        public void Renew()
        {
            var subscription = _subscriptionService.Subscription;

            if (subscription == null)
            {
                this.TryClose();
                return;
            }

            // Android opens the resubscribe page, and IOs and Unknown open Login. None and any
            // other value go to RenewSubscription.
            switch (subscription.IapType)
            {
                case IapType.Android:
                    _browser.OpenUrl(x => x.AndroidIapResubscribe);
                    break;
                case IapType.IOs:
                    _browser.OpenUrl(x => x.Login);
                    break;
                case IapType.Unknown:
                    _browser.OpenUrl(x => x.Login);
                    break;
                default:
                    _browser.OpenUrl(x => x.RenewSubscription);
                    break;
            }
        }
    }
}
