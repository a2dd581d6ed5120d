/*
 * Shows the free-trial notice meant for two days after trial expiry, and only while its seen flag
 * is unset. Like the seven- and fourteen-day executers, it passes its services to the shared base
 * class. It supplies a message, show and hide values in minutes, and a seen flag kept in the
 * notification settings service. Its hide value of seven days equals the seven-day executer's show
 * value.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    public class FreeTrialTwoDaysAfterExpiredNotificationExecuter : FreeTrialXDaysAfterExpiredNotificationExecuterBase, IFreeTrialTwoDaysAfterExpiredNotificationExecuter
    {
        private readonly INotificationProvider _notificationProvider;
        private readonly INotificationSettingsService _notificationSettingsService;

        public FreeTrialTwoDaysAfterExpiredNotificationExecuter(
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISyncContext syncContext,
            INotificationProvider notificationProvider,
            IUserWebBrowser browser,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            IApplicationCoreService coreService,
            ISettingsService settingsService) : base(settingsService, languageService, sideStorage, subscriptionService, notificationSettingsService, syncContext, coreService, notificationProvider)
        {
            _notificationProvider = notificationProvider;
            _notificationSettingsService = notificationSettingsService;

            // One message instance per executer, reused by every OnExecute call.
            Message = new FreeTrialTwoDaysAfterExpiredMessage(browser, settingsService, languageService, sideStorage);
        }

        protected override int ElapsedTimeToShow
        {
            // 2 × 24 × 60 = 2880 minutes, two days.
            get { return 2 * 24 * 60; }
        }

        protected override int ElapsedTimeToHide
        {
            // 7 × 24 × 60 = 10080 minutes, seven days.
            get { return 7 * 24 * 60; }
        }

        public override string OnExecute()
        {
            // Marked seen before showing, so the flag holds even if Show throws.
            _notificationSettingsService.DidUserSeeFreeTrialTwoDaysAfterExpiredNotification = true;
            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            // Stays true until OnExecute sets DidUserSeeFreeTrialTwoDaysAfterExpiredNotification.
            return !_notificationSettingsService.DidUserSeeFreeTrialTwoDaysAfterExpiredNotification;
        }
    }
}
