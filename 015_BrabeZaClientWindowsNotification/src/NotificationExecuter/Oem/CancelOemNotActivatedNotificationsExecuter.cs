/*
 * Stops the free-trial activation guidance on OEM setups that allow a free trial. Once a
 * subscription with a known status arrives, it writes 99 to the not-activated times-shown counter,
 * and CanExecute then treats that value as already cancelled. Nothing is displayed: the provider
 * is null and OnExecute returns an empty id.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    /// <summary>
    /// Notification handler responsible for cancelling all future notification
    /// that guides users on how to activate free trial
    /// </summary>
    public class CancelOemNotActivatedNotificationsExecuter : NotificationExecuterBase, ICancelOemNotActivatedNotificationsExecuter
    {
        private readonly INotificationSettingsService _notificationSettingsService;

        public CancelOemNotActivatedNotificationsExecuter(
            ISyncContext syncContext,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            ISettingsService settingsService)
            :base(notificationProvider: null)
        {
            _notificationSettingsService = notificationSettingsService;

            // Without this flag no subscription is made, and this executer never runs.
            if (settingsService.Oem.CanActivateFreeTrial)
            {
                // Only subscriptions that are non-null and not Unknown trigger Execute, which is
                // marshalled onto the dispatcher.
                subscriptionService.ObserveProperty(x => x.Subscription).
                    Where(x => x != null && x.Status != Client.Engine.Dto.SubscriptionStatusType.Unknown).
                    ObserveOn(syncContext.DispatcherScheduler).
                    Subscribe(_ => Execute());
            }
        }

        public override bool CanExecute()
        {
            // Once the counter holds the value OnExecute writes, the executer is disabled. Later
            // triggers then only call ClosePreviousNotification, which does nothing because no id
            // is recorded.
            return base.CanExecute() && !(_notificationSettingsService.OemNotActivatedNotificationTimesShown == 99);
        }

        public override string OnExecute()
        {
            Log.Info("User is signed in, cancelling not activated notifications");
            _notificationSettingsService.OemNotActivatedNotificationTimesShown = 99;

            // An empty id keeps the base class from ever asking the null provider to close
            // anything.
            return String.Empty;
        }
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<CancelOemNotActivatedNotificationsExecuter>();
    }
}
