/*
 * Declares the notification app's persisted settings as properties. It extends
 * INotifyPropertyChanged so listeners can react when a value changes.
 */
using System;
using System.ComponentModel;

namespace BrabeZa.Client.Windows.Notification.App
{
    /// <summary>
    /// The notification app's persisted state: the check interval, the shown-once flags and the
    /// counters and dates of the OEM notices.
    /// </summary>
    public interface INotificationSettingsService : INotifyPropertyChanged
    {
        /// <summary>
        /// Settable, so the check interval can be changed at run time.
        /// </summary>
        int CheckIntervalMinutes { get; set; }

        /// <summary>
        /// These two dates are read-only through this interface.
        /// </summary>
        DateTime BrabeZaInstallationDate { get; }
        DateTime CurrentUserFirstLogonDate { get; }

        /// <summary>
        /// Each flag has a setter so a caller can record that a notice was already shown.
        /// </summary>
        bool IsSubscriptionExpiringNotificationDisplayed { get; set; }
        bool IsSubscriptionExpiredNotificationDisplayed { get; set; }
        bool IsPaymentFailedNotificationDisplayed { get; set; }

        bool DidUserConnectedWithFreeTrialAccount { get; set; }
        bool DidUserSeeFreeTrialHasntConnectedYetNotification { get; set; }
        bool DidUserSeeFreeTrialOneDayAfterStartedNotification { get; set; }
        bool DidUserSeeFreeTrialOneDayBeforeExpireNotification { get; set; }
        bool DidUserSeeFreeTrialJustExpiredNotification { get; set; }
        bool DidUserSeeFreeTrialTwoDaysAfterExpiredNotification { get; set; }
        bool DidUserSeeFreeTrialSevenDaysAfterExpiredNotification { get; set; }
        bool DidUserSeeFreeTrialFourteenDaysAfterExpiredNotification { get; set; }

        /// <summary>
        /// The network notices each pair a count with a last-shown date.
        /// </summary>
        int OemNotActivatedNotificationTimesShown { get; set; }
        int OemSecureNetworkNotificationTimesLeft { get; set; }
        DateTime OemSecureNetworkNotificationLastShown { get; set; }
        int OemUnsecureNetworkNotificationTimesLeft { get; set; }
        DateTime OemUnsecureNetworkNotificationLastShown { get; set; }
    }
}
