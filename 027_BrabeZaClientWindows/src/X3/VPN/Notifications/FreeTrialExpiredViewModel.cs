/*
 * Lets the user act on an expired free trial by opening a web page chosen from the current
 * subscription's IapType. If no subscription is loaded, the screen closes itself instead. IapType
 * None and unrecognised values take a second branch that depends on the OEM trial-flow setting.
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
    public class FreeTrialExpiredViewModel : Screen, IFreeTrialExpiredViewModel
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISubscriptionService _subscriptionService;
        private readonly ISettingsService _settingsService;

        public FreeTrialExpiredViewModel(
            IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            ISettingsService settingsService)
        {
            _browser = browser;
            _subscriptionService = subscriptionService;
            _settingsService = settingsService;
        }

        public void UpgradeFreeTrial()
        {
            var subscription = _subscriptionService.Subscription;

            // With no subscription data there is no IapType to choose a page from, so the
            // notification asks its conductor to close it and does nothing else.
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
                // IOs and Unknown both go to the generic upgrade page. The expiring variant sends
                // these cases to a different page.
                case IapType.Unknown:
                    _browser.OpenUrl(x => x.UpgradeSubscription);
                    break;
                case IapType.None:
                default:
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
