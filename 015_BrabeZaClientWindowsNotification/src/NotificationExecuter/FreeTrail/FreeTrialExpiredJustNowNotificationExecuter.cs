/*
 * Shows a notice once a free trial without automatic billing has expired. CanExecute combines the
 * base free-trial checks with the subscription state, OnExecute marks the notice as seen in the
 * notification settings and then shows the message, and ShouldShow reads that same flag back. The
 * base class's pipeline calls Execute on timer ticks and on status or subscription changes.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Languages.Service;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    public class FreeTrialExpiredJustNowNotificationExecuter : FreeTrailNotificationExecuterBase,
        IFreeTrialExpiredJustNowNotificationExecuter
    {
        private readonly INotificationProvider _notificationProvider;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;

        public FreeTrialExpiredJustNowNotificationExecuter(ILanguageService languageService,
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

            Message = new FreeTrialExpiredJustNowMessage(browser, settingsService, languageService, sideStorage);
        }

        public override bool CanExecute()
        {
            // A null subscription short-circuits to false before any property is read; an AutoBill
            // subscription never qualifies, and the status must be exactly SubscriptionExpired.
            var canExecute = _subscriptionService.Subscription != null &&
                !_subscriptionService.Subscription.AutoBill &&
                _subscriptionService.Subscription.Status == SubscriptionStatusType.SubscriptionExpired;

            // Non-short-circuit &: base.CanExecute(), with its OEM check, runs even when the
            // subscription conditions already failed.
            return base.CanExecute() & canExecute;
        }

        public override string OnExecute()
        {
            // Set before Show is called, so the flag is already true whatever Show returns or
            // throws.
            _notificationSettingsService.DidUserSeeFreeTrialJustExpiredNotification = true;

            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            // False once OnExecute has run, since nothing here resets the flag.
            return !_notificationSettingsService.DidUserSeeFreeTrialJustExpiredNotification;
        }
    }
}
