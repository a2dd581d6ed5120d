using System;
using BrabeZa.Common.Shared.Persistence;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using global::Sentry;

namespace BrabeZa.Common.Shared.Sentry {
    public interface ISentryThrottler {
        /// <summary>
        /// The event to send, or null when the limit of the period is reached.
        /// </summary>
        SentryEvent Throttle(SentryEvent sentryEvent);
    }

    /// <summary>
    /// Lets through at most ThrottlingLimit events per ThrottlingResetTime, counting in the stored
    /// stats so that the count survives restarts.
    /// </summary>
    public class SentryThrottler : ISentryThrottler {
        private readonly IOptions<SentrySettings> _settings;
        private readonly IStorage<SentryStats> _storage;
        private readonly ILogger<SentryThrottler> _logger;
        private readonly object _lock = new object();

        public SentryThrottler(IOptions<SentrySettings> settings, IStorage<SentryStats> storage, ILogger<SentryThrottler> logger) {
            _settings = settings;
            _storage = storage;
            _logger = logger;
        }

        public SentryEvent Throttle(SentryEvent sentryEvent) {
            lock (_lock) {
                var settings = _settings.Value;
                var stats = _storage.Load() ?? new SentryStats();
                var now = DateTime.UtcNow;

                if (now - stats.PeriodStart >= settings.ThrottlingResetTime || stats.PeriodStart > now) {
                    stats = new SentryStats { PeriodStart = now };
                }

                if (stats.EventsSent >= settings.ThrottlingLimit) {
                    _logger?.LogDebug("Sentry event dropped: {Count} events sent since {Start}", stats.EventsSent, stats.PeriodStart);
                    return null;
                }

                stats.EventsSent++;
                _storage.Save(stats);
                return sentryEvent;
            }
        }
    }

    /// <summary>
    /// Lets every event through (no throttling).
    /// </summary>
    public class NoOpSentryThrottler : ISentryThrottler {
        public SentryEvent Throttle(SentryEvent sentryEvent) {
            return sentryEvent;
        }
    }
}
