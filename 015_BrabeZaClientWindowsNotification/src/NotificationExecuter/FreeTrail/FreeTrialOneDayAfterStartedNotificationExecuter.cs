/*
 * Shows a notice once a free trial has been active for a day. CanExecute chains the base
 * free-trial checks with subscription, OEM and elapsed-time conditions. OnExecute sets the seen
 * flag before showing the message, and ShouldShow returns the negation of that flag. Because the
 * base class's timer calls Execute repeatedly, the time condition is rechecked at each tick.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Engine;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    public class FreeTrialOneDayAfterStartedNotificationExecuter : FreeTrailNotificationExecuterBase,
        IFreeTrialOneDayAfterStartedNotificationExecuter
    {
        /// <summary>
        /// Minutes in one day: 24 * 60 = 1440.
        /// </summary>
        private const int _elapsedTimeToShow = 24 * 60;

        private readonly INotificationProvider _notificationProvider;
        private readonly INotificationSettingsService _notificationSettingsService;
        private readonly ISettingsService _settingsService;
        private readonly ISubscriptionService _subscriptionService;

        public FreeTrialOneDayAfterStartedNotificationExecuter(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISyncContext syncContext,
            INotificationProvider notificationProvider, IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            IApplicationCoreService coreService, ISettingsService settingsService)
            : base(languageService, sideStorage, subscriptionService, notificationSettingsService, syncContext,
                coreService, notificationProvider, settingsService)
        {
            _notificationProvider = notificationProvider;
            _notificationSettingsService = notificationSettingsService;
            _settingsService = settingsService;
            _subscriptionService = subscriptionService;

            Message = new FreeTrialOneDayAfterStartedMessage(browser, settingsService, languageService,
                sideStorage);
        }

        public override bool CanExecute()
        {
            // Short-circuit order matters: the null check precedes every Subscription property
            // read, and HasValue precedes FreeTrialActivationTime.Value. The subscription must not
            // be IAP and must be SubscriptionValid and ActiveFreeTrial, and one OemManufacturer
            // value is excluded only when IsOem is true. Example: activated 23 hours ago gives
            // 1380 minutes, false; 25 hours ago gives 1500, true.
            return base.CanExecute() && _subscriptionService.Subscription != null &&
                _settingsService.FreeTrialActivationTime.HasValue &&
                (!_settingsService.Oem.IsOem ||
                    _settingsService.Oem.Manufacturer != Managers.Settings.OemManufacturer.Hp) &&
                !_subscriptionService.Subscription.IsIap &&
                _subscriptionService.Subscription.Status == SubscriptionStatusType.SubscriptionValid &&
                _subscriptionService.Subscription.SubscriptionFreeTrialType ==
                SubscriptionFreeTrialType.ActiveFreeTrial && DateTime.UtcNow.Subtract(_settingsService
                    .FreeTrialActivationTime.Value).TotalMinutes >= _elapsedTimeToShow;
        }

        public override string OnExecute()
        {
            // Set before Show, so ShouldShow reports false from here on; CanExecute itself never
            // reads this flag.
            _notificationSettingsService.DidUserSeeFreeTrialOneDayAfterStartedNotification = true;

            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            return !_notificationSettingsService.DidUserSeeFreeTrialOneDayAfterStartedNotification;
        }
    }
}
