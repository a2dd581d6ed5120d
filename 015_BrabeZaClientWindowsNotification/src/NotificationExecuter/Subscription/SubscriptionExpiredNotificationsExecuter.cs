/*
 * Shows a toast once an auto-plan subscription without auto-billing has reached its expiration
 * date, unless its status is LapsedProactive or InvalidPaymentDetails. The subscription base
 * class's timer and change streams drive Execute. ShouldShow throttles with the persisted
 * IsSubscriptionExpiredNotificationDisplayed flag, which the reset executer clears after an
 * extension. When CanExecute stops passing, the shown toast is closed.
 */
using System;
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// Notification handler responsible for showing notification when subscription period is over
    /// </summary>
    public class SubscriptionExpiredNotificationsExecuter : SubscriptionNotificationsExecuterBase, ISubscriptionExpiredNotificationsExecuter
    {
        private readonly IClientUIService _clientUIService;
        private readonly INotificationProvider _notificationProvider;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;

        public SubscriptionExpiredNotificationsExecuter(
            ILanguageService languageService,
            [System.ComponentModel.Composition.Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISyncContext syncContext,
            IClientUIService clientUIService,
            INotificationProvider notificationProvider,
            IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            IApplicationCoreService coreService,
            ISettingsService settingsService)
            : base(
                subscriptionService,
                notificationSettingsService,
                syncContext,
                coreService,
                notificationProvider,
                settingsService)
        {
            _clientUIService = clientUIService;
            _notificationProvider = notificationProvider;
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
            // The message gets the user's browser along with the language, storage and settings
            // services.
            Message = new SubscriptionExpiredMessage(browser, languageService, sideStorage, settingsService);
        }

        public override bool CanExecute()
        {
            // The null check comes first, so the property reads inside the parentheses never run
            // on a missing subscription.
            bool enabled = _subscriptionService.Subscription != null
                    && (_subscriptionService.Subscription.PlanType == SubscriptionPlanType.Auto
                    && !_subscriptionService.Subscription.AutoBill
                    && !_subscriptionService.Subscription.Status.IsOneOf(SubscriptionStatusType.LapsedProactive, SubscriptionStatusType.InvalidPaymentDetails));

            enabled = base.CanExecute() && enabled;

            if (enabled)
            {
                // Uses the system clock rather than the sync context clock.
                TimeSpan subscriptionLeft = _subscriptionService.Subscription.ExpirationDate.Subtract(DateTime.UtcNow);

                // Days left are rounded up. Minus 0.3 days rounds to zero and counts as expired,
                // while 0.2 days rounds to 1 and falls in the expiring executer's range instead.
                enabled = Math.Ceiling(subscriptionLeft.TotalDays) <= 0;
            }

            return enabled;
        }

        public override string OnExecute()
        {
            // The flag is set before Show runs, so even a failed show suppresses repeats until the
            // reset executer clears it.
            _notificationSettingsService.IsSubscriptionExpiredNotificationDisplayed = true;

            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            // We only want to throttle how frequently we show the subscription expired notification
            // but we want to check the evaluation criteria calculated from CanExecute above
            // because we'll need this data to decide whether or not to hide a fixed notification
            bool isSubscriptionExpiredDisplayedRecently = _notificationSettingsService.IsSubscriptionExpiredNotificationDisplayed;

            // Nothing is shown while the client app is in the foreground or once the flag is set.
            // In that case any toast already shown stays in place.
            return !_clientUIService.IsClientAppForeground && !isSubscriptionExpiredDisplayedRecently;
        }
    }
}
