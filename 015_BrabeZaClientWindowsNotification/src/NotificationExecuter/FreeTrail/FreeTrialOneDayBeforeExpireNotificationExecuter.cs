/*
 * Shows a notice during the last day before a free trial without automatic billing expires.
 * CanExecute narrows first by subscription state and then by the time left until ExpirationDate.
 * OnExecute records the seen flag before showing the message, and ShouldShow reads that flag.
 */
using System;
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Engine;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Languages.Service;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    public class FreeTrialOneDayBeforeExpireNotificationExecuter : FreeTrailNotificationExecuterBase,
        IFreeTrialOneDayBeforeExpireNotificationExecuter
    {
        private readonly INotificationProvider _notificationProvider;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;
        /// <summary>
        /// Window length in minutes: 24 * 60 = 1440.
        /// </summary>
        private readonly int _freeTrialOneDayBeforeExpireNotificationMinutes = 24 * 60;

        public FreeTrialOneDayBeforeExpireNotificationExecuter(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISyncContext syncContext,
            INotificationProvider notificationProvider, IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService, IApplicationCoreService coreService,
            ISettingsService settingsService)
            : base(languageService, sideStorage, subscriptionService, notificationSettingsService, syncContext,
                coreService, notificationProvider, settingsService)
        {
            _notificationProvider = notificationProvider;
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;

            Message = new FreeTrialOneDayBeforeExpireMessage(browser, settingsService, languageService, sideStorage);
        }

        public override bool CanExecute()
        {
            // A null subscription stops the chain before AutoBill or Status is read, and AutoBill
            // subscriptions never qualify. Unlike the one-day-after executer, no OEM manufacturer
            // or IAP check applies beyond the base check.
            var canExecute = base.CanExecute() && _subscriptionService.Subscription != null &&
                !_subscriptionService.Subscription.AutoBill &&
                _subscriptionService.Subscription.Status.IsOneOf(SubscriptionStatusType.SubscriptionValid);

            if (canExecute)
            {
                // ExpirationDate minus now in minutes, positive while the subscription is still
                // running. The value is only meaningful if ExpirationDate is a UTC time, since it
                // is compared with DateTime.UtcNow.
                var remainingTimeMinutes = _subscriptionService.Subscription.ExpirationDate.Subtract(DateTime.UtcNow)
                    .TotalMinutes;

                // The window is (0, 1440]. Example: 30 hours left gives 1800, false; 5 hours left
                // gives 300, true; past expiry gives a negative value, false.
                canExecute = (remainingTimeMinutes > 0) &&
                    (remainingTimeMinutes <= _freeTrialOneDayBeforeExpireNotificationMinutes);
            }

            return canExecute;
        }

        public override string OnExecute()
        {
            // The flag is set before Show, so ShouldShow returns false afterwards.
            _notificationSettingsService.DidUserSeeFreeTrialOneDayBeforeExpireNotification = true;

            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            return !_notificationSettingsService.DidUserSeeFreeTrialOneDayBeforeExpireNotification;
        }
    }
}
