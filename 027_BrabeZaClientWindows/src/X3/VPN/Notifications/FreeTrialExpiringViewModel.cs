/*
 * Lets the user upgrade a free trial that is about to end, choosing a web page from the current
 * subscription's IapType. It derives from ExpiringViewModel, so the notifications conductor can
 * fill in the remaining time before showing it. If no subscription is loaded, the screen closes
 * itself. Apart from the page used for IOs and Unknown, the branches match the expired-trial
 * notification.
 */
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using System;
using System.Web;

namespace BrabeZa.Client.Windows.X3.VPN.Notifications
{
    public class FreeTrialExpiringViewModel : ExpiringViewModel, IFreeTrialExpiringViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISettingsService _settingsService;

        public FreeTrialExpiringViewModel(
            IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            ISettingsService settingsService)
        {
            _browser = browser;
            _subscriptionService = subscriptionService;
            // The settings service is required, so a null value fails here at construction rather
            // than later, when the None branch reads the OEM settings.
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
        }

        public void UpgradeFreeTrial()
        {
            var subscription = _subscriptionService.Subscription;

            // Without subscription data no page can be chosen, so the screen asks its conductor to
            // close it.
            if (subscription == null)
            {
                this.TryClose();
                return;
            }

            switch (subscription.IapType)
            {
                case IapType.Android:
                    _browser.OpenUrl(x => x.AndroidIapTerms);
                    break;
                case IapType.IOs:
                case IapType.Unknown:
                    // IOs and Unknown open UpgradeInAppPurchaseSubscription, not the generic
                    // upgrade page used once the trial has expired.
                    _browser.OpenUrl(x => x.UpgradeInAppPurchaseSubscription);
                    break;
                case IapType.None:
                default:
                    // In the older trial flow, the email URL's text is used as a format string,
                    // and its first placeholder receives the URL-encoded FreeTrialEmail.
                    if (!_settingsService.Oem.IsNewTrialFlow)
                    {
                        _browser.OpenUrl(u => new Uri(string.Format(u.UpgradeSubscriptionWithEmail.OriginalString, HttpUtility.UrlEncode(_settingsService.Oem.FreeTrialEmail))));
                    }
                    else
                    {
                        _browser.OpenUrl(x => x.UpgradeSubscription);
                    }
                    break;
            }
        }
    }
}
