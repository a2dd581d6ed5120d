// TEMPORARY bridge until 028 serves the request in /tmp/brabeza_requests/028.md: the no-op Sentry throttler that
// 014's Container registers belongs to 028 (BrabeZa.Common.Shared.Sentry). Delete this file once 028 has it.
namespace BrabeZa.Common.Shared.Sentry { public class NoOpSentryThrottler : ISentryThrottler { public global::Sentry.SentryEvent Throttle(global::Sentry.SentryEvent e) => e; } }
