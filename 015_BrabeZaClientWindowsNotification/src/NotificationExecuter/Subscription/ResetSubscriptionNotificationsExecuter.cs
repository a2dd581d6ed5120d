/*
 * Clears the persisted displayed flags of the expired, expiring and payment-failed notifications
 * once an auto-renewing subscription has more than five days left. That lets those notifications
 * appear again at the next lapse. Runs on the subscription base class's triggers but never shows
 * anything: the provider is null and OnExecute returns an empty id.
 */
using System;
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// Notification handler responsible for resetting notification settings
    /// in case subscription has been extended after payment is completed successfully
    /// </summary>
    public class ResetSubscriptionNotificationsExecuter : SubscriptionNotificationsExecuterBase, IResetSubscriptionNotificationsExecuter
    {
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;

        public ResetSubscriptionNotificationsExecuter(
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISyncContext syncContext,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            IApplicationCoreService coreService,
            ISettingsService settingsService)
        : base(
            subscriptionService,
            notificationSettingsService,
            syncContext,
            coreService,
            notificationProvider: null, // Notifications won't be show by this executer
            settingsService)
        {
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
        }

        public override bool CanExecute()
        {
            // Requires a subscription on the automatic plan whose status is neither
            // LapsedProactive nor InvalidPaymentDetails.
            bool enabled = _subscriptionService.Subscription != null
                    && _subscriptionService.Subscription.PlanType == SubscriptionPlanType.Auto
                    && !_subscriptionService.Subscription.Status.IsOneOf(SubscriptionStatusType.LapsedProactive, SubscriptionStatusType.InvalidPaymentDetails);

            // The base check is applied before the date, so original OEM installations never reset
            // the flags.
            enabled = base.CanExecute() && enabled;

            if (enabled)
            {
                // Uses the system clock, not the sync context clock that some sibling executers
                // use.
                TimeSpan subscriptionLeft = _subscriptionService.Subscription.ExpirationDate.Subtract(DateTime.UtcNow);

                // Days left are rounded up: 5.2 days gives 6, which passes, and 4.9 gives 5, which
                // does not. At least one flag must also be set, so nothing is rewritten on ticks
                // where all three flags are already false.
                enabled = Math.Ceiling(subscriptionLeft.TotalDays) > 5
                        && (_notificationSettingsService.IsSubscriptionExpiredNotificationDisplayed
                        || _notificationSettingsService.IsSubscriptionExpiringNotificationDisplayed
                        || _notificationSettingsService.IsPaymentFailedNotificationDisplayed);
            }

            return enabled;
        }

        public override string OnExecute()
        {
            // All three flags are cleared together, whichever one caused the reset.
            _notificationSettingsService.IsSubscriptionExpiringNotificationDisplayed = false;
            _notificationSettingsService.IsSubscriptionExpiredNotificationDisplayed = false;
            _notificationSettingsService.IsPaymentFailedNotificationDisplayed = false;

            return string.Empty;
        }
    }
}
