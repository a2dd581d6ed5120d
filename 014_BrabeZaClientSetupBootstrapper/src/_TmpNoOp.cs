namespace BrabeZa.Common.Shared.Sentry { public class NoOpSentryThrottler : ISentryThrottler { public global::Sentry.SentryEvent Throttle(global::Sentry.SentryEvent e) => e; } }
