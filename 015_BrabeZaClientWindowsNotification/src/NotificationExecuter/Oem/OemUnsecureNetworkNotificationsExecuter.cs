/*
 * Warns OEM users who join an unsecured Wi-Fi network, naming the network in the message. It shows
 * at most once per calendar day and only while a stored count of remaining warnings is positive.
 * For OEM installs, every non-null network update refreshes the unsecured flag and the network
 * name on the shared message, then calls Execute. Unlike the secure-network executer, it does not
 * wait for a subscription. CanExecute allows a warning either for users eligible for a free trial
 * or for non-HP OEM installs whose application status is Connected or Disconnected.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using Common.Logging;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.EngineProxy.Services;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    public class OemUnsecureNetworkNotificationsExecuter : NotificationExecuterBase, IOemUnsecureNetworkNotificationsExecuter
    {
        private static readonly ILog Log = LogManager.GetLogger<OemUnsecureNetworkNotificationsExecuter>();

        private readonly ISyncContext _syncContext;
        private readonly ISettingsService _settingsService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;
        private readonly IApplicationCoreService _coreService;
        private readonly INotificationProvider _notificationProvider;
        /// <summary>
        /// True only for Wi-Fi networks reported as not secured; any other network type leaves it
        /// false.
        /// </summary>
        private bool _isUnSecure;

        public OemUnsecureNetworkNotificationsExecuter(ILanguageService languageService,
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
            _coreService = coreService;
            _notificationProvider = notificationProvider;

            Message = new OemUnsecureNetworkMessage(
                clientUIService,
                languageService,
                sideStorage,
                settingsService);
            // Without OEM mode nothing subscribes, so _isUnSecure stays false and CanExecute
            // always returns false.
            if (_settingsService.Oem.IsOem)
            {
                coreService.ObserveProperty(x => x.NetworkData)
                    .Where(x => x != null)
                    .ObserveOn(_syncContext.DispatcherScheduler)
                    .Subscribe(x =>
                    {
                        // The SSID is written into the message before Execute, so the shown text
                        // names the current network. The cast relies on Message still being the
                        // OemUnsecureNetworkMessage assigned above.
                        _isUnSecure = x.NetworkType == NetworkType.NetworkTypeWifi && !x.Secured;
                        ((OemUnsecureNetworkMessage)Message).NetworkName = x.WiFiSsid;
                        Execute();
                    });
            }
        }

        public override bool CanExecute()
        {
            if (_isUnSecure)
            {
                ApplicationStatus status = _coreService.CurrentStatus;
                var subscriptionStatus = _subscriptionService.Subscription?.Status ?? SubscriptionStatusType.Unknown;
                // A null subscription is treated as Unknown status, which counts as eligible when
                // the OEM allows a free trial.
                bool isEligibleForFreeTrial = _settingsService.Oem.CanActivateFreeTrial && subscriptionStatus == SubscriptionStatusType.Unknown;
                // For the status route, only Connected or Disconnected qualify, and HP is excluded
                // below, so an HP user can see the warning only through free-trial eligibility.
                bool isOemAndValidStatus = _settingsService.Oem.IsOem && status.IsOneOf(ApplicationStatus.Connected, ApplicationStatus.Disconnected);
                return base.CanExecute()
                    && (isEligibleForFreeTrial
                        || (isOemAndValidStatus
                            && _settingsService.Oem.Manufacturer != OemManufacturer.Hp));
            }

            return false;
        }

        public override string OnExecute()
        {
            Log.Info("Showing untrusted network notification");
            // Both values are stored before Show, so a failed show still uses up a remaining
            // warning and blocks further ones until the next day.
            _notificationSettingsService.OemUnsecureNetworkNotificationTimesLeft--;
            _notificationSettingsService.OemUnsecureNetworkNotificationLastShown = _syncContext.Now;
            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            if (_notificationSettingsService.OemUnsecureNetworkNotificationTimesLeft > 0)
            {
                // Compares calendar dates, not elapsed time: a warning at 23:50 allows another at
                // 00:05 the next day. A stored DateTime.MinValue always passes this check.
                return _notificationSettingsService.OemUnsecureNetworkNotificationLastShown.Date < _syncContext.Now.Date;
            }

            return false;
        }
    }
}
