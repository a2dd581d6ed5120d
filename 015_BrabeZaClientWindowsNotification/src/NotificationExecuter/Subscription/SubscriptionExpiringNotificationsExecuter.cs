/*
 * Shows a toast when an auto-plan subscription without auto-billing expires within the next five
 * days, unless its status is LapsedProactive or InvalidPaymentDetails. The subscription base
 * class's timer and change streams call Execute. CanExecute computes the rounded-up days left from
 * the sync context clock, and ShouldShow throttles with the persisted
 * IsSubscriptionExpiringNotificationDisplayed flag. The reset executer clears that flag once more
 * than five days remain. When the window is left, for example at expiry, CanExecute fails and the
 * base class closes the toast, leaving the expired executer to take over.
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
    /// Notification handler resposible for showing notification when subscription
    /// is about to expire
    /// </summary>
    public class SubscriptionExpiringNotificationsExecuter : SubscriptionNotificationsExecuterBase, ISubscriptionExpiringNotificationsExecuter
    {
        private readonly IClientUIService _clientUIService;
        private readonly INotificationProvider _notificationProvider;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;
        private readonly ISyncContext _syncContext;

        public SubscriptionExpiringNotificationsExecuter(
            ILanguageService languageService, 
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, 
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
            _syncContext = syncContext;
            _clientUIService = clientUIService;
            _notificationProvider = notificationProvider;
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
            // Unlike the sibling messages, this one also receives the subscription service and the
            // sync context.
            Message = new SubscriptionExpiringMessage(
                browser, 
                _subscriptionService, 
                _syncContext, 
                languageService, 
                sideStorage, 
                settingsService);
        }

        /// <summary>
        /// Holds the rounded days left from the most recent CanExecute. It is not updated when the
        /// earlier conditions fail.
        /// </summary>
        private double _daysToExpire;

        public override bool CanExecute()
        {
            var subscriptionData = _subscriptionService.Subscription;

            bool enabled = subscriptionData != null
                           && subscriptionData.PlanType == SubscriptionPlanType.Auto
                           && !subscriptionData.AutoBill
                           && !subscriptionData.Status.IsOneOf(SubscriptionStatusType.LapsedProactive, SubscriptionStatusType.InvalidPaymentDetails);

            // The base check excludes original OEM installations before any date is computed.
            enabled = base.CanExecute() && enabled;

            if (enabled)
            {
                DateTime expirationDate = _subscriptionService.Subscription.ExpirationDate;

                // Rounds up: 4.01 days gives 5, 0.5 days gives 1, and minus 0.5 days gives 0.
                _daysToExpire = Math.Ceiling(expirationDate.Subtract(_syncContext.UtcNow).TotalDays);

                // The window is 1 to 5 rounded days. A subscription with 5.01 days left (rounds to
                // 6) is not yet included, and one already at 0 belongs to the expired executer.
                enabled = _daysToExpire <= 5 && _daysToExpire > 0;
            }

            return enabled;
        }

        public override string OnExecute()
        {
            // The flag is set before Show runs, so even a failed show suppresses repeats until the
            // reset executer clears the flag.
            _notificationSettingsService.IsSubscriptionExpiringNotificationDisplayed = true;

            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            // We only want to throttle how frequently we show the subscription expiring notification
            // but we want to check the evaluation criteria calculated from CanExecute above
            // because we'll need this data to decide whether or not to hide a fixed notification
            bool isSubscriptionExpiringDisplayedRecently = _notificationSettingsService.IsSubscriptionExpiringNotificationDisplayed;

            // Nothing is shown while the client app is in the foreground or once the flag is set.
            // A toast already shown then stays until CanExecute fails.
            return !_clientUIService.IsClientAppForeground && !isSubscriptionExpiringDisplayedRecently;
        }
    }
}
