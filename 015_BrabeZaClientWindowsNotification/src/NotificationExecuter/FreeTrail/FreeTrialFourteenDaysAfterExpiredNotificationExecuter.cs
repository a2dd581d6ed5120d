/*
 * Shows the free-trial notice meant for fourteen days after trial expiry, once. The base class
 * receives all injected services and uses the overridden show and hide values to decide when this
 * executer is in range. This class only supplies the message, those two values and a persisted
 * seen flag. OnExecute marks the flag and hands the message to the provider, and from then on
 * ShouldShow returns false.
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
    public class FreeTrialFourteenDaysAfterExpiredNotificationExecuter : FreeTrialXDaysAfterExpiredNotificationExecuterBase, IFreeTrialFourteenDaysAfterExpiredNotificationExecuter
    {
        private readonly INotificationProvider _notificationProvider;
        private readonly INotificationSettingsService _notificationSettingsService;

        public FreeTrialFourteenDaysAfterExpiredNotificationExecuter(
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

            // The message is built once here and reused for every Show call.
            Message = new FreeTrialFourteenDaysAfterExpiredMessage(browser, settingsService, languageService, sideStorage);
        }

        protected override int ElapsedTimeToShow
        {
            // 14 × 24 × 60 = 20160, the number of minutes in fourteen days.
            get { return 14 * 24 * 60; }
        }

        protected override int ElapsedTimeToHide
        {
            // 30 × 24 × 60 = 43200, the minutes in thirty days, so this executer's range runs from
            // the fourteen-day value to the thirty-day value.
            get { return 30 * 24 * 60; }
        }

        public override string OnExecute()
        {
            // The flag is written before Show is called, so it stays set even if showing throws.
            _notificationSettingsService.DidUserSeeFreeTrialFourteenDaysAfterExpiredNotification = true;
            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            return !_notificationSettingsService.DidUserSeeFreeTrialFourteenDaysAfterExpiredNotification;
        }
    }
}
