/*
 * Persists the notification scheduling state: a check interval, two first-seen dates, display
 * flags and OEM show counters. Each value is stored as a nullable struct in the injected typed
 * storage. Every write raises PropertyChanged so bound views update. The property name becomes the
 * storage key suffix through CallerMemberName, so renaming a property makes it stop reading its
 * earlier stored value.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationSetting
{
    /// <summary>
    /// Keeps every value in the side storage under "Notification." and its name, so the flags
    /// survive restarts. A value never saved reads as its default; the two dates are recorded the
    /// first time they are read.
    /// </summary>
    public class NotificationSettingsService : PropertyChangedBase, INotificationSettingsService
    {
        /// <summary>
        /// Minutes between checks that Get returns while no interval has been saved.
        /// </summary>
        public const int DefaultCheckIntervalMinutes = 60;
        /// <summary>
        /// Starting value of both Oem…NetworkNotificationTimesLeft counters while nothing is stored
        /// for them.
        /// </summary>
        public const int DefaultOemNetworkNotificationTimes = 3;

        private readonly ITypedStorage _sideStorage;

        /// <summary>
        /// The storage is chosen by the Import contract name, which the container resolves as a
        /// keyed registration. The constructor only keeps the reference and reads nothing.
        /// </summary>
        public NotificationSettingsService([Import("PreferencesSideStorage")] ITypedStorage sideStorage)
        {
            _sideStorage = sideStorage;
        }

        public int CheckIntervalMinutes
        {
            get => Get(DefaultCheckIntervalMinutes);
            set => Set(value);
        }

        /// <summary>
        /// Reading has a side effect. The first read stores the local DateTime.Now, later reads
        /// return that saved moment, and there is no setter.
        /// </summary>
        public DateTime BrabeZaInstallationDate => GetOrRecordNow();

        /// <summary>
        /// This date is recorded under its own key, apart from BrabeZaInstallationDate. The two can
        /// differ by the time between their first reads.
        /// </summary>
        public DateTime CurrentUserFirstLogonDate => GetOrRecordNow();

        public bool IsSubscriptionExpiringNotificationDisplayed { get => Get(false); set => Set(value); }
        public bool IsSubscriptionExpiredNotificationDisplayed { get => Get(false); set => Set(value); }
        public bool IsPaymentFailedNotificationDisplayed { get => Get(false); set => Set(value); }

        public bool DidUserConnectedWithFreeTrialAccount { get => Get(false); set => Set(value); }
        public bool DidUserSeeFreeTrialHasntConnectedYetNotification { get => Get(false); set => Set(value); }
        public bool DidUserSeeFreeTrialOneDayAfterStartedNotification { get => Get(false); set => Set(value); }
        public bool DidUserSeeFreeTrialOneDayBeforeExpireNotification { get => Get(false); set => Set(value); }
        public bool DidUserSeeFreeTrialJustExpiredNotification { get => Get(false); set => Set(value); }
        public bool DidUserSeeFreeTrialTwoDaysAfterExpiredNotification { get => Get(false); set => Set(value); }
        public bool DidUserSeeFreeTrialSevenDaysAfterExpiredNotification { get => Get(false); set => Set(value); }
        public bool DidUserSeeFreeTrialFourteenDaysAfterExpiredNotification { get => Get(false); set => Set(value); }

        public int OemNotActivatedNotificationTimesShown { get => Get(0); set => Set(value); }
        public int OemSecureNetworkNotificationTimesLeft { get => Get(DefaultOemNetworkNotificationTimes); set => Set(value); }
        /// <summary>
        /// DateTime.MinValue is the reading for a never-saved last-shown time, which makes any real
        /// date compare as later.
        /// </summary>
        public DateTime OemSecureNetworkNotificationLastShown { get => Get(DateTime.MinValue); set => Set(value); }
        public int OemUnsecureNetworkNotificationTimesLeft { get => Get(DefaultOemNetworkNotificationTimes); set => Set(value); }
        public DateTime OemUnsecureNetworkNotificationLastShown { get => Get(DateTime.MinValue); set => Set(value); }

        /// <summary>
        /// Loads the key as T? and falls back to defaultValue on null. For example,
        /// OemNotActivatedNotificationTimesShown reads
        /// "Notification.OemNotActivatedNotificationTimesShown" and gives 0 when absent. A stored
        /// value equal to the default cannot be told apart from a missing one.
        /// </summary>
        private T Get<T>(T defaultValue, [CallerMemberName] string name = null) where T : struct
        {
            return _sideStorage.Load<T?>("Notification." + name) ?? defaultValue;
        }

        /// <summary>
        /// Saves before notifying, so a handler that reads the property sees the new value. It
        /// notifies even when the value did not change, since there is no comparison.
        /// </summary>
        private void Set<T>(T value, [CallerMemberName] string name = null) where T : struct
        {
            _sideStorage.Save<T?>("Notification." + name, value);
            NotifyOfPropertyChange(name);
        }

        /// <summary>
        /// Reads the date, and when none is stored saves DateTime.Now under the same key and
        /// returns it. The first caller fixes the value that all later reads get.
        /// </summary>
        private DateTime GetOrRecordNow([CallerMemberName] string name = null)
        {
            var date = _sideStorage.Load<DateTime?>("Notification." + name);
            if (!date.HasValue)
            {
                date = DateTime.Now;
                _sideStorage.Save<DateTime?>("Notification." + name, date);
            }

            return date.Value;
        }
    }
}
