/*
 * Sends errors and named info events to Sentry when the settings enable it. ReportError and
 * ReportEvent check their input and build a SentryEvent. Report then creates a new client from the
 * current settings for each event, attaches a scope with the stored user id, app and device
 * context and tags, captures the event, and blocks until it is flushed. Before sending, the client
 * runs the event through ProcessSentryEvent, where the throttler may drop it. Failures while
 * building or sending are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Logging;
using BrabeZa.Common.Shared.Sentry;
using Sentry;

namespace BrabeZa.Utils.Services.Reporting
{
    /// <inheritdoc />
    public class SentryReportingService : IReportingService
    {
        private static readonly ILog Log = LogManager.GetLogger<SentryReportingService>();

        private readonly ISentryClientFactory _clientFactory;
        private readonly ISentrySettingsService _settings;
        private readonly ISentryThrottler _throttler;

        public SentryReportingService(
            ISentryClientFactory clientFactory,
            ISentrySettingsService settingsService,
            ISentryThrottler throttler)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            _settings = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _throttler = throttler ?? throw new ArgumentNullException(nameof(throttler));
        }

        /// <inheritdoc />
        public void ReportError(Exception error, IDictionary<string, string> tags = null)
        {
            if (!_settings.Enabled)
            {
                return;
            }

            if (error == null)
            {
                Log.Warn("Error is null");
                return;
            }

            try
            {
                var sentryEvent = new SentryEvent(error);
                Report(sentryEvent, tags);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to report an error to Sentry", ex);
            }
        }

        /// <inheritdoc />
        public void ReportEvent(string eventName, IDictionary<string, string> tags = null)
        {
            if (!_settings.Enabled)
            {
                return;
            }

            if (string.IsNullOrEmpty(eventName))
            {
                Log.Warn("Null or empty event name");
                return;
            }

            try
            {
                var sentryEvent = new SentryEvent
                {
                    Message = eventName,
                    Level = SentryLevel.Info
                };

                Report(sentryEvent, tags);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to report an event to Sentry", ex);
            }
        }

        private void Report(SentryEvent sentryEvent, IDictionary<string, string> tags = null)
        {
            // Options are rebuilt from the settings on every call, so a changed DSN, version or
            // logging flag applies to the next report.
            var options = new SentryOptions
            {
                Dsn = _settings.Dsn,
                Release = _settings.AppVersion.ToString(),
                Debug = _settings.InternalLogging,
                DiagnosticLogger = new SentryInternalLogger(_settings)
            };
            options.SetBeforeSend(ProcessSentryEvent);
            var client = _clientFactory.Create(options);

            // The scope has its own SentryOptions, separate from the client options above. The
            // user is identified only by the registry-stored id from GetUserId, which may be null.
            var scope = new Scope(new SentryOptions
            {
                AutoSessionTracking = true
            })
            {
                User = new SentryUser
                {
                    Id = _settings.GetUserId(),
                    // don't provide any PII like those two
                    Email = "",
                    Username = ""
                },
                Contexts =
                {
                    App =
                    {
                        Name = _settings.AppName,
                        Version = _settings.AppVersion.ToString(),
                    },
                    Device =
                    {
                        Timezone = TimeZoneInfo.Local
                    }
                }
            };
            scope.SetTag("os.architecture", _settings.Is64BitOs ? "amd64" : "x86");
            scope.SetTag("os.language", _settings.OsLanguage);
            scope.SetTag("app.display_language", _settings.AppLanguage);

            // Caller tags are applied after the fixed ones, so a caller tag with the same key,
            // such as "os.language", replaces the default value.
            if (tags != null)
            {
                foreach (var tag in tags)
                {
                    scope.SetTag(tag.Key, tag.Value);
                }
            }

            client.CaptureEvent(sentryEvent, scope);

            // Runs the flush on the thread pool and blocks for up to ten seconds, so the event is
            // sent before ReportError or ReportEvent returns. Using Task.Run means the wait does
            // not depend on the caller's synchronization context.
            Task.Run(async () => await client.FlushAsync(TimeSpan.FromSeconds(10))).Wait();
        }

        /// <summary>
        /// Returning null tells Sentry to drop the event, so a null from the throttler means skip.
        /// If the throttler itself throws, the event is sent unthrottled.
        /// </summary>
        private SentryEvent ProcessSentryEvent(SentryEvent eventToProcess)
        {
            Log.Info($"Processing Sentry event {eventToProcess.EventId}");

            try
            {
                var result = _throttler.Throttle(eventToProcess);
                if (result != null)
                {
                    return result;
                }

                Log.Info("Event is throttled, skipping");
                return null;
            }
            catch (Exception ex)
            {
                Log.Error("Error checking Sentry throttling", ex);
                return eventToProcess;
            }
        }

        /// <summary>
        /// Routes the SDK's own diagnostic messages to the application log at Debug level, enabled
        /// only while InternalLogging is true.
        /// </summary>
        private class SentryInternalLogger : Sentry.Extensibility.IDiagnosticLogger
        {
            private static readonly ILog Log = LogManager.GetLogger<SentryInternalLogger>();

            private readonly ISentrySettingsService _settings;

            public SentryInternalLogger(ISentrySettingsService settings)
            {
                _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            }

            bool Sentry.Extensibility.IDiagnosticLogger.IsEnabled(SentryLevel level)
            {
                return _settings.InternalLogging;
            }

            void Sentry.Extensibility.IDiagnosticLogger.Log(SentryLevel logLevel, string message, Exception exception, params object[] args)
            {
                Log.Debug($"{logLevel}: {string.Format(message, args)} {exception}");
            }
        }
    }
}
