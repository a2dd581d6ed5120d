using System;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Common.Shared.Sentry {
    /// <summary>
    /// Sentry settings, bound from the settings file.
    /// </summary>
    public class SentrySettings {
        public static readonly TimeSpan DefaultThrottlingResetTime = TimeSpan.FromDays(1);

        public string Dsn { get; set; }

        /// <summary>
        /// Events are sent only with the user's consent.
        /// </summary>
        public bool EnableSOLDAVEL { get; set; }
        public bool InternalLogging { get; set; }
        public bool AllowInDebug { get; set; }
        public DiskFolder CacheFolder { get; set; }

        /// <summary>
        /// At most this many events per <see cref="ThrottlingResetTime"/>.
        /// </summary>
        public int ThrottlingLimit { get; set; }
        public TimeSpan ThrottlingResetTime { get; set; }
    }

    /// <summary>
    /// What the throttler counts, kept in Stats.json.
    /// </summary>
    public class SentryStats {
        public DateTime PeriodStart { get; set; }
        public int EventsSent { get; set; }
    }
}
