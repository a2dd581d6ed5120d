/*
 * Reminds OEM users who have not activated, at set ages measured from install or first logon,
 * alternating between two popups. When the OEM can activate a free trial, the constructor wires a
 * stream that calls Execute on every tick of a timer driven by CheckIntervalMinutes, once a
 * non-null subscription has arrived. ShouldShow finds the furthest schedule entry already passed
 * and stores its one-based position in _curTimes. OnExecute then persists that position as the
 * shown count and chooses the popup by its parity. Because the two methods share _curTimes,
 * ShouldShow must run before OnExecute on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.Popups;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    public class OemNotActivatedNotificationsExecuter : NotificationExecuterBase, IOemNotActivatedNotificationsExecuter
    {
        private static readonly ILog Log = LogManager.GetLogger<OemNotActivatedNotificationsExecuter>();

        private readonly ISyncContext _syncContext;
        private readonly ISubscriptionService _subscriptionService;
        private readonly INotificationSettingsService _notificationSettingsService;
        private readonly ISettingsService _settingsService;
        private readonly IPopupNotificationProvider _notificationProvider;
        /// <summary>
        /// HP schedule: two reminders, one after one day and one after thirty days.
        /// </summary>
        private readonly IReadOnlyCollection<TimeSpan> _oemNotActivatedNotificationTimeForHP = new[]
        {
            TimeSpan.FromDays(1),
            TimeSpan.FromDays(30),
        };

        /// <summary>
        /// Schedule for every other manufacturer. Entries must stay in ascending order, because
        /// ShouldShow scans from the end and stops at the first one already passed.
        /// </summary>
        private readonly IReadOnlyCollection<TimeSpan> _oemNotActivatedNotificationTimeForOthers = new[]
        {
            TimeSpan.FromDays(1),
            TimeSpan.FromDays(15),
            TimeSpan.FromDays(30),
            TimeSpan.FromDays(60),
            TimeSpan.FromDays(90),
            TimeSpan.FromDays(120),
        };

        private readonly IReadOnlyCollection<TimeSpan> _oemNotActivatedNotificationTime;

        private OemNotActivatedAccessContentPupupViewModel _oemNotActivatedAccessContentPupupMessage;

        private OemNotActivatedPrivacyPupupViewModel _oemNotActivatedPrivacyPupupMessage;

        /// <summary>
        /// One-based position in the active schedule, set as a side effect of ShouldShow and read
        /// by OnExecute. After a scan with no match it equals the stored shown count.
        /// </summary>
        private int _curTimes;

        private int _totalTimes;

        public OemNotActivatedNotificationsExecuter(ISyncContext syncContext,
            ISubscriptionService subscriptionService,
            INotificationSettingsService notificationSettingsService,
            ISettingsService settingsService,
            IClientUIService clientUIService,
            IPopupNotificationProvider notificationProvider) : base(notificationProvider)
        {
            _syncContext = syncContext;
            _settingsService = settingsService;
            _subscriptionService = subscriptionService;
            _notificationSettingsService = notificationSettingsService;
            _notificationProvider = notificationProvider;
            // The schedule is chosen once here, so this instance keeps using it even if the
            // manufacturer setting changes later.
            _oemNotActivatedNotificationTime = _settingsService.Oem.Manufacturer == OemManufacturer.Hp ? _oemNotActivatedNotificationTimeForHP : _oemNotActivatedNotificationTimeForOthers;

            if (_settingsService.Oem.CanActivateFreeTrial)
            {
                // The callback ignores the combined values; the subscription stream only holds
                // ticks back until a non-null subscription exists. Each CheckIntervalMinutes value
                // becomes a timer that fires at once and then every that many minutes.
                subscriptionService.ObserveProperty(x => x.Subscription)
                    .Where(subscription => subscription is not null)
                    .ObserveOn(syncContext.DispatcherScheduler)
                    .CombineLatest(
                        notificationSettingsService
                            .ObserveProperty(x => x.CheckIntervalMinutes)
                            .SwitchTo(x => Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(x), syncContext.DefaultScheduler))
                            .ObserveOn(syncContext.DispatcherScheduler),
                        (x, y) => new { SubscriptionData = x, Subscription = y })
                    .Subscribe(observed =>
                    {
                        Log.Info($"Execute has been triggered with interval of {notificationSettingsService.CheckIntervalMinutes} mins");
                        Execute();
                    });
            }

            ShouldCloseAndShowAgain = true;
            _oemNotActivatedAccessContentPupupMessage = new OemNotActivatedAccessContentPupupViewModel(notificationProvider, clientUIService, settingsService);
            _oemNotActivatedPrivacyPupupMessage = new OemNotActivatedPrivacyPupupViewModel(notificationProvider, clientUIService, settingsService);
        }

        public int CurrentTimes
        {
            get { return _curTimes; }

            // Setting this overrides the position that OnExecute will persist and use to choose
            // the popup.
            set { _curTimes = value; }
        }

        public IReadOnlyCollection<TimeSpan> OemNotActivatedNotificationTime => _oemNotActivatedNotificationTime;

        public override string OnExecute()
        {
            // The position is stored rather than incremented, so a late check can skip entries.
            // With a shown count of 0 and 100 days passed, position 5 is stored and the 1, 15, 30
            // and 60 day reminders are never shown.
            _notificationSettingsService.OemNotActivatedNotificationTimesShown = _curTimes;

            // Odd positions get the privacy popup and even positions get the access-content popup,
            // so the first reminder (position 1) is the privacy one.
            Message = _curTimes % 2 != 0 ? _oemNotActivatedPrivacyPupupMessage : _oemNotActivatedAccessContentPupupMessage;

            Log.Info("Showing not activated notification with " + Message.GetType().Name);
            return _notificationProvider.Show(Message);
        }

        public override bool ShouldShow()
        {
            bool shouldShow = false;
            TimeSpan passedTimeInterval = TimePassed;
            TimeSpan[] notificationTimes = _oemNotActivatedNotificationTime.ToArray();

            _totalTimes = notificationTimes.Length;

            // notificationTimes is ascending, comparing from larger with passed time
            for (_curTimes = _totalTimes; _curTimes > _notificationSettingsService.OemNotActivatedNotificationTimesShown; _curTimes--)
            {
                // Trace for the six-entry schedule with a shown count of 2 and 40 days passed.
                // Positions 6, 5 and 4 (120, 90 and 60 days) fail, position 3 (30 days) passes, so
                // shouldShow becomes true with _curTimes at 3. The comparison is strict, so
                // exactly one day passed does not yet match the first entry.
                if (passedTimeInterval > notificationTimes[_curTimes - 1])
                {
                    shouldShow = true;
                    break;
                }
            }

            // Also requires the stored count to be below the schedule length; once every position
            // has been stored, no further reminder appears.
            shouldShow = shouldShow && _notificationSettingsService.OemNotActivatedNotificationTimesShown < _oemNotActivatedNotificationTime.Count;

            return shouldShow;
        }

        public TimeSpan TimePassed
        {
            get
            {
                DateTime firstUserLogOnDateTime;
                // Dell counts from the installation date alone. Other manufacturers count from
                // whichever is later of the installation date and the current user's first logon:
                // install on day 0 and first logon on day 3 counts from day 3.
                if (_settingsService.Oem.Manufacturer == OemManufacturer.Dell)
                {
                    firstUserLogOnDateTime = _notificationSettingsService.BrabeZaInstallationDate;
                }
                else if (_notificationSettingsService.BrabeZaInstallationDate > _notificationSettingsService.CurrentUserFirstLogonDate)
                {
                    firstUserLogOnDateTime = _notificationSettingsService.BrabeZaInstallationDate;
                }
                else
                {
                    firstUserLogOnDateTime = _notificationSettingsService.CurrentUserFirstLogonDate;
                }

                // Negative if the chosen date lies after the sync context's current time, and then
                // no schedule entry matches.
                var passedTimeInterval = _syncContext.Now - firstUserLogOnDateTime;
                Log.Info($"BrabeZaInstallationDate {_notificationSettingsService.BrabeZaInstallationDate} and " +
                    $"CurrentUserFirstLogonDate {_notificationSettingsService.CurrentUserFirstLogonDate} and " +
                    $"Accepted Date {firstUserLogOnDateTime} and " +
                    $"elapsed time {passedTimeInterval}");
                return passedTimeInterval;
            }
        }
    }
}
