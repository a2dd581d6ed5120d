/*
 * Drives the subscription executers by combining four dispatcher-scheduled streams: the check
 * interval, a timer at that interval, changes of the application status, and non-null
 * subscriptions. The combined stream first emits once every source has produced a value, and after
 * that whenever any of them emits. Each emission records the status and calls Execute. Original
 * OEM installations are excluded for every subclass.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// NotificationHandler responsible for showing toast notifications regarding subscription  
    /// </summary>
    public abstract class SubscriptionNotificationsExecuterBase : NotificationExecuterBase
    {
        /// <summary>
        /// Kept only for the OEM check in CanExecute.
        /// </summary>
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Last status passed to Execute. It is compared against in the status filter, so only
        /// changed statuses get through.
        /// </summary>
        private ApplicationStatus _currentStatus;

        public SubscriptionNotificationsExecuterBase(ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            ISyncContext syncContext,
            IApplicationCoreService coreService,
            INotificationProvider notificationProvider,
            ISettingsService settingsService)
            : base(notificationProvider)
        {
            _settingsService = settingsService;

            // Including the interval itself makes a change of the interval trigger an Execute
            // straight away.
            var checkInterval = notificationSettingsService
                .ObserveProperty(x => x.CheckIntervalMinutes)
                .ObserveOn(syncContext.DispatcherScheduler);

            // Each interval value is mapped through SwitchTo onto a timer that fires immediately
            // and then every x minutes on the default scheduler. Each tick is then observed on the
            // dispatcher.
            var timer = notificationSettingsService
                .ObserveProperty(x => x.CheckIntervalMinutes)
                .SwitchTo(x => Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(x), syncContext.DefaultScheduler))
                .ObserveOn(syncContext.DispatcherScheduler);

            // The filter compares against the field's current value. A first status equal to the
            // field's default is dropped, and the combined stream then waits for a different
            // status before it can emit.
            var status = coreService.ObserveProperty(x => x.CurrentStatus)
                .Where(status => status != _currentStatus)
                .ObserveOn(syncContext.DispatcherScheduler);

            // Null subscriptions are dropped, so subclasses that read the subscription after a
            // trigger normally find one present.
            var subscription = subscriptionService.ObserveProperty(x => x.Subscription)
                .Where(subscription => subscription != null)
                .ObserveOn(syncContext.DispatcherScheduler);

            // Emits only after all four sources have a value. Every later value from any source
            // triggers an evaluation.
            checkInterval.CombineLatest(timer, status, subscription, (x, y, status, z) => new { x, y, status, z })
                .Subscribe(_ =>
                {
                    // The status is recorded before Execute, so the filter drops repeats of the
                    // status just handled.
                    _currentStatus = _.status;
                    Execute();
                });
        }

        /// <summary>
        /// Subscription notifications are never shown on an original IXVEVO OEM installation.
        /// </summary>
        public override bool CanExecute()
        {
            // Evaluated on every trigger. When it fails, the base Execute closes any notification
            // the subclass still shows.
            bool isHPOemOriginalInstallation = _settingsService.Oem.IsHpOemOriginalInstallation();

            return base.CanExecute() && !isHPOemOriginalInstallation;
        }
    }


}
