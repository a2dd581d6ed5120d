/*
 * Shared check for notices shown in a time window after a free trial has expired. Subclasses set
 * the window bounds through ElapsedTimeToShow and ElapsedTimeToHide. CanExecute requires an
 * expired, non-IAP, ActiveFreeTrial subscription whose expiry falls inside that window. This class
 * sets no message of its own.
 */
using System;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine;
using System.ComponentModel.Composition;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    public abstract class FreeTrialXDaysAfterExpiredNotificationExecuterBase : FreeTrailNotificationExecuterBase
    {
        /// <summary>
        /// Both bounds are minutes, compared with TotalMinutes since ExpirationDate. The window
        /// includes Show and excludes Hide, so a Hide not above Show makes CanExecute always false.
        /// </summary>
        protected abstract int ElapsedTimeToShow { get; }
        protected abstract int ElapsedTimeToHide { get; }

        private readonly ISettingsService _settingsService;
        private readonly ISubscriptionService _subscriptionService;

        public FreeTrialXDaysAfterExpiredNotificationExecuterBase(ISettingsService settingsService,
            ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISubscriptionService subscriptionService, INotificationSettingsService notificationSettingsService,
            ISyncContext syncContext, IApplicationCoreService coreService,
            INotificationProvider notificationProvider)
            : base(languageService, sideStorage, subscriptionService, notificationSettingsService, syncContext,
                coreService, notificationProvider, settingsService)
        {
            _settingsService = settingsService;
            _subscriptionService = subscriptionService;
        }

        public override bool CanExecute()
        {
            // Status must be exactly SubscriptionExpired while SubscriptionFreeTrialType is still
            // ActiveFreeTrial; the null check guards every later property read.
            var canExecute = base.CanExecute() && _subscriptionService.Subscription != null &&
                !_subscriptionService.Subscription.IsIap &&
                _subscriptionService.Subscription.Status == SubscriptionStatusType.SubscriptionExpired &&
                _subscriptionService.Subscription.SubscriptionFreeTrialType ==
                SubscriptionFreeTrialType.ActiveFreeTrial;

            if (canExecute)
            {
                // Minutes since expiry; the value is negative if ExpirationDate is in the future,
                // which falls below any non-negative ElapsedTimeToShow.
                var elapsedTimeAfterExpired = DateTime.UtcNow.Subtract(_subscriptionService.Subscription
                    .ExpirationDate).TotalMinutes;

                // Example with a subclass returning 2880 and 4320: expired 50 hours ago gives
                // 3000, true; 80 hours ago gives 4800, false.
                canExecute = elapsedTimeAfterExpired >= ElapsedTimeToShow &&
                    elapsedTimeAfterExpired < ElapsedTimeToHide;
            }

            return canExecute;
        }
    }
}
