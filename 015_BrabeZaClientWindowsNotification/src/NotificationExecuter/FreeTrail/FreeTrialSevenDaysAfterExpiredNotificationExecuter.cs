/*
 * Shows the free-trial notice meant for seven days after trial expiry, and only while its seen
 * flag is unset. All services go straight to the base class, which uses the overridden show and
 * hide values to judge timing. This class adds the message, those two values and the persisted
 * flag DidUserSeeFreeTrialSevenDaysAfterExpiredNotification. Its hide value of fourteen days
 * equals the show value of the fourteen-day executer, and its show value of seven days equals the
 * hide value of the two-day executer.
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
    public class FreeTrialSevenDaysAfterExpiredNotificationExecuter : FreeTrialXDaysAfterExpiredNotificationExecuterBase, IFreeTrialSevenDaysAfterExpiredNotificationExecuter
    {
        private readonly ISettingsService _settingsService;
        private readonly INotificationProvider _notificationProvider;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;

        public FreeTrialSevenDaysAfterExpiredNotificationExecuter(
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
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
            _settingsService = settingsService;

            // Built once in the constructor; OnExecute passes this same instance to the provider
            // each time.
            Message = new FreeTrialSevenDaysAfterExpiredMessage(browser, settingsService, languageService, sideStorage);
        }

        protected override int ElapsedTimeToShow
        {
            // 7 × 24 × 60 = 10080 minutes, seven days.
            get { return 7 * 24 * 60; }
        }

        protected override int ElapsedTimeToHide
        {
            // 14 × 24 × 60 = 20160 minutes, fourteen days.
            get { return 14 * 24 * 60; }
        }

        public override string OnExecute()
        {
            // Setting the flag first means ShouldShow turns false even if Show throws afterwards.
            _notificationSettingsService.DidUserSeeFreeTrialSevenDaysAfterExpiredNotification = true;
            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            // True until OnExecute has run; the flag lives in the notification settings service,
            // not in this object, so it outlives the executer instance.
            return !_notificationSettingsService.DidUserSeeFreeTrialSevenDaysAfterExpiredNotification;
        }
    }
}
