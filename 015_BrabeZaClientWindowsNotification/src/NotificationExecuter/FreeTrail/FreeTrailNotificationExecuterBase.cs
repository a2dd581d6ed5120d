/*
 * Drives the free-trial executers from one reactive pipeline. The constructor combines the
 * check-interval setting, a repeating timer, core status changes and non-null subscription
 * updates, and every combined emission records the status and calls the inherited Execute.
 * Subclasses supply the message and their own CanExecute conditions on top of this class's
 * CanExecute, which adds an OEM installation check.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    public abstract class FreeTrailNotificationExecuterBase : NotificationExecuterBase
    {
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Last status seen by the subscriber below; the status filter reads it to drop repeats.
        /// </summary>
        private ApplicationStatus _currentStatus;

        public FreeTrailNotificationExecuterBase(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService, ISyncContext syncContext,
            IApplicationCoreService coreService, INotificationProvider notificationProvider,
            ISettingsService settingsService)
            : base(notificationProvider)
        {
            _settingsService = settingsService;
            var checkIntervalMinutes = notificationSettingsService
                .ObserveProperty(x => x.CheckIntervalMinutes)
                .ObserveOn(syncContext.DispatcherScheduler);
            // Each interval value goes through SwitchTo to an Observable.Timer that fires at once
            // and then every x minutes on the default scheduler. Example: x = 30 ticks at 0, 30
            // and 60 minutes, so conditions are rechecked even without status or subscription
            // changes.
            var check = notificationSettingsService.ObserveProperty(x => x.CheckIntervalMinutes).SwitchTo(x =>
                    Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(x), syncContext.DefaultScheduler))
                .ObserveOn(syncContext.DispatcherScheduler);
            // Compares with _currentStatus when each value arrives, so a status equal to the one
            // last recorded is dropped.
            var observeStatus = coreService.ObserveProperty(x => x.CurrentStatus)
                .Where(status => status != _currentStatus)
                .ObserveOn(syncContext.DispatcherScheduler);
            // Null subscriptions are filtered out, so nothing downstream fires until a
            // subscription exists.
            var observeSubscription = subscriptionService.ObserveProperty(x => x.Subscription)
                .Where(subscription => subscription != null).ObserveOn(syncContext.DispatcherScheduler);

            // CombineLatest emits only after all four streams have produced a value, then again on
            // each new value from any of them; only the status is used from the combined result.
            checkIntervalMinutes.CombineLatest(check, observeStatus, observeSubscription,
                    (x, y, status, z) => new { x, y, status, z })
                .Subscribe(observed =>
                {
                    // Stored before Execute so the next status filter compares against it.
                    _currentStatus = observed.status;

                    Execute();
                });
        }

        public override bool CanExecute()
        {
            // Also rejects installations that the Oem setting reports as original OEM installs.
            return base.CanExecute() && !_settingsService.Oem.IsHpOemOriginalInstallation();
        }
    }
}
