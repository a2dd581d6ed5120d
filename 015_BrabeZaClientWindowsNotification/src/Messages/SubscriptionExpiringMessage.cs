/*
 * Builds the subscription-expiring notice with the number of days left. OnPreInit computes
 * DaysToExpire from the subscription's expiration date and the sync context's current UTC time.
 * OnInit formats that count into the description and adds a renew button, whose OpenUrl picks the
 * Android resubscribe page for Android in-app purchases and the regular renewal page otherwise.
 */
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter.Transport.Extensions;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class SubscriptionExpiringMessage : SubscriptionStatusUIMessageBase
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISubscriptionService _subscriptionService;
        private readonly Engine.ISyncContext _syncContext;

        public SubscriptionExpiringMessage(IUserWebBrowser browser, ISubscriptionService subscriptionService, Engine.ISyncContext syncContext, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(languageService, sideStorage, settingsService)
        {
            _subscriptionService = subscriptionService ?? throw new ArgumentNullException(nameof(subscriptionService));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        /// <summary>
        /// This stays 0 until a usable expiration date is seen; on a later Init without one, it
        /// keeps the last computed value.
        /// </summary>
        private double _daysToExpire;

        public double DaysToExpire
        {
            get => _daysToExpire;
            protected set => this.SetProperty(ref _daysToExpire, value);
        }

        protected override void OnInit()
        {
            base.OnInit();

            Title = LanguageHelper.ReadKey("notification.error_subscription_expiring.title", GetLanguage());
            // DaysToExpire is a double, but Math.Ceiling makes it whole, so the text shows, for
            // example, 3 rather than 2.3.
            Description = string.Format(LanguageHelper.ReadKey("notification.error_subscription_expiring.text", GetLanguage()), DaysToExpire);
            Image = "hero-subscription-expring-soon.png";

            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#renew",
                Text = LanguageHelper.ReadKey("notification.error_subscription_expiring_renew.button_label", GetLanguage()),
                Action = OpenUrl
            });
        }

        private void OpenUrl()
        {
            // A null subscription makes the ?. comparison false, so the code falls through to the
            // regular renewal page.
            if (_subscriptionService.Subscription?.IapType == IapType.Android)
            {
                _browser.OpenUrl(u => u.AndroidIapResubscribe);
                return;
            }

            _browser.OpenUrl(u => u.RenewSubscriptionFromSubscriptionExpiringNotification);
        }

        protected override void OnPreInit()
        {
            base.OnPreInit();

            // This is skipped when there is no subscription or the expiration equals
            // 0L.ToDateTime(), leaving DaysToExpire untouched.
            if (_subscriptionService.Subscription != null && _subscriptionService.Subscription.ExpirationDate != 0L.ToDateTime())
            {
                var expirationDate = _subscriptionService.Subscription.ExpirationDate;
                // Partial days round up: 2.3 days left becomes 3, 0.2 becomes 1, and exactly 5.0
                // stays 5.
                DaysToExpire = Math.Ceiling((expirationDate - _syncContext.UtcNow).TotalDays);
            }
        }
    }
}
