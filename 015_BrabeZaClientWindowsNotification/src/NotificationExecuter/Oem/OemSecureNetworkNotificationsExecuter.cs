/*
 * Offers the free trial to OEM users on a secured Wi-Fi network, at most once per seven days and
 * only while a stored count of remaining shows is positive. For OEM installs, the constructor
 * combines non-null network data with a non-null subscription. On every new pair it caches whether
 * the network is secured Wi-Fi and calls Execute. It also closes the previous notification
 * whenever UIHasJustLaunched emits a non-null value. CanExecute reads the cached flag and the
 * subscription state, ShouldShow reads the stored count and timestamp, and OnExecute updates both
 * before showing.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    public class OemSecureNetworkNotificationsExecuter : NotificationExecuterBase, IOemSecureNetworkNotificationsExecuter
    {
        private static readonly ILog Log = LogManager.GetLogger<OemSecureNetworkNotificationsExecuter>();

        private readonly ISyncContext _syncContext;
        private readonly ISettingsService _settingsService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;
        private readonly INotificationProvider _notificationProvider;
        /// <summary>
        /// Written only by the network callback and read by CanExecute. It is false until the first
        /// combined value arrives, so nothing can pass CanExecute before then.
        /// </summary>
        private bool _isSecure;

        public OemSecureNetworkNotificationsExecuter(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISyncContext syncContext, 
            IClientUIService clientUIService,
            INotificationProvider notificationProvider, 
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            IApplicationCoreService coreService,
            ISettingsService settingsService) : base(notificationProvider)
        {
            _syncContext = syncContext;
            _settingsService = settingsService;
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
            _notificationProvider = notificationProvider;

            Message = new OemSecureNetworkMessage(
                clientUIService, 
                languageService, 
                sideStorage,
                settingsService,
                notificationSettingsService);

            // Non-OEM installs get no subscriptions, so _isSecure stays false and CanExecute
            // always returns false.
            if (_settingsService.Oem.IsOem)
            {
                // CombineLatest emits only after both streams have produced a value, then again
                // whenever either one changes; the subscription value itself is discarded.
                coreService.ObserveProperty(x => x.NetworkData)
                    .Where(x => x != null)
                    .ObserveOn(_syncContext.DispatcherScheduler)
                    .CombineLatest(
                        subscriptionService
                            .ObserveProperty(x => x.Subscription)
                            .Where(subscription => subscription is not null)
                            .ObserveOn(syncContext.DispatcherScheduler),
                        (x, y) => new { Secured = x.NetworkType == NetworkType.NetworkTypeWifi && x.Secured})
                    .Subscribe(observed =>
                    {
                        _isSecure = observed.Secured;
                        Execute();
                    });

                // Any non-null value closes the previous notification, whatever that value is.
                clientUIService.ObserveProperty(x => x.UIHasJustLaunched)
                    .Where(x => x != null)
                    .ObserveOn(_syncContext.DispatcherScheduler)
                    .Subscribe(x =>
                    {
                        ClosePreviousNotification();
                    });
            }
        }

        public override bool CanExecute()
        {
            if (_isSecure)
            {
                // A missing subscription counts as Unknown, so the user is eligible only when the
                // OEM allows a free trial and no known subscription status exists.
                var subscriptionStatus = _subscriptionService.Subscription?.Status ?? SubscriptionStatusType.Unknown;
                bool isEligibleForFreeTrial = _settingsService.Oem.CanActivateFreeTrial && subscriptionStatus == SubscriptionStatusType.Unknown;

                return base.CanExecute()
                    && isEligibleForFreeTrial;
            }

            return false;
        }

        public override string OnExecute()
        {
            Log.Info("Showing trusted network notification");
            // Counter and timestamp are updated before Show, so a failed show still uses up one
            // remaining show and restarts the seven-day wait.
            _notificationSettingsService.OemSecureNetworkNotificationTimesLeft--;
            _notificationSettingsService.OemSecureNetworkNotificationLastShown = _syncContext.Now;
            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            // DateTime.MinValue stands for never shown; in that case the wait is measured from the
            // installation date instead.
            DateTime lastShown = _notificationSettingsService.OemSecureNetworkNotificationLastShown == DateTime.MinValue ?
                _notificationSettingsService.BrabeZaInstallationDate :
                _notificationSettingsService.OemSecureNetworkNotificationLastShown;

            // The wait must be strictly more than seven days: installed at 10:00 on day 0, the
            // first show is possible only after 10:00 on day 7.
            bool isTimeMatched = lastShown.AddDays(7) < _syncContext.Now;
            return _notificationSettingsService.OemSecureNetworkNotificationTimesLeft > 0 && isTimeMatched;
        }
    }
}
