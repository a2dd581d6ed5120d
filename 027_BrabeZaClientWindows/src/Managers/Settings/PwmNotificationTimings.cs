/*
 * Immutable bundle of seven durations, fixed at construction and stored exactly as given, which
 * TimingSettings carries as its PwmNotification value.
 */
using System;

namespace BrabeZa.Client.Windows.Managers.Settings {
    public class PwmNotificationTimings {
        /// <summary>
        /// Arguments map one-to-one, in order, onto the same-named properties.
        /// </summary>
        public PwmNotificationTimings(TimeSpan promo1, TimeSpan promo2, TimeSpan promo3, TimeSpan promoDuration, TimeSpan bump2, TimeSpan bump3,
            TimeSpan toast) {
            Promo1 = promo1;
            Promo2 = promo2;
            Promo3 = promo3;
            PromoDuration = promoDuration;
            Bump2 = bump2;
            Bump3 = bump3;
            Toast = toast;
        }

        public TimeSpan Promo1 { get; }

        public TimeSpan Promo2 { get; }

        public TimeSpan Promo3 { get; }

        public TimeSpan PromoDuration { get; }

        public TimeSpan Bump2 { get; }

        public TimeSpan Bump3 { get; }

        public TimeSpan Toast { get; }
    }
}
