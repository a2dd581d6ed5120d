/*
 * Groups two rotation intervals with a notification timing bundle. Two shared presets exist, one
 * in minutes and days and one shrunk to seconds, and callers pick one or build their own.
 */
using System;

namespace BrabeZa.Client.Windows.Managers.Settings {
    public class TimingSettings {
        public static readonly TimingSettings Normal = new TimingSettings(TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(5),
            new PwmNotificationTimings(TimeSpan.FromDays(7), TimeSpan.FromDays(60), TimeSpan.FromDays(60), TimeSpan.FromDays(3),
                TimeSpan.FromDays(60), TimeSpan.FromDays(60), TimeSpan.FromDays(60)));

        /// <summary>
        /// Same shape as Normal, with every span cut to between 5 and 60 seconds, which compresses
        /// the whole schedule.
        /// </summary>
        public static readonly TimingSettings Test = new TimingSettings(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5),
            new PwmNotificationTimings(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(30),
                TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60)));

        public TimingSettings(TimeSpan promoRotation, TimeSpan inAppMessageRotation, PwmNotificationTimings pwmNotification) {
            PromoRotation = promoRotation;
            InAppMessageRotation = inAppMessageRotation;
            // Only the bundle is null-checked; the two TimeSpan arguments are structs and cannot
            // be null.
            PwmNotification = pwmNotification ?? throw new ArgumentNullException("pwmNotification");
        }

        public TimeSpan PromoRotation { get; }

        public TimeSpan InAppMessageRotation { get; }

        public PwmNotificationTimings PwmNotification { get; }
    }
}
