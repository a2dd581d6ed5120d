/*
 * Routes the Sentry SDK's own diagnostic messages into a Microsoft.Extensions.Logging logger.
 * GetLogLevel maps each Sentry level to a MEL level. IsEnabled and Log both use that mapping, so
 * Sentry's enabled checks agree with what the logger will actually write.
 */
using System;

using Microsoft.Extensions.Logging;

using Sentry.Extensibility;

namespace BrabeZa.Common.Sentry
{
    /// <summary>
    /// Sentry internal diagnostic logger class, uses MEL logger.
    /// </summary>
    public class SentryInternalLogger : IDiagnosticLogger
    {
        private readonly ILogger<SentryInternalLogger> _logger;

        public SentryInternalLogger(ILogger<SentryInternalLogger> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool IsEnabled(global::Sentry.SentryLevel level)
        {
            // Example: SentryLevel.Fatal maps to LogLevel.Critical, so this is true whenever
            // Critical is enabled on the underlying logger.
            return _logger.IsEnabled(GetLogLevel(level));
        }

        public void Log(global::Sentry.SentryLevel logLevel, string message, Exception exception, params object[] args)
        {
            var mappedLevel = GetLogLevel(logLevel);

            // The exception overload keeps the exception attached to the entry; in both branches
            // message acts as the template that args fill.
            if (exception != null)
            {
                _logger.Log(mappedLevel, exception, message, args);
            }
            else
            {
                _logger.Log(mappedLevel, message, args);
            }
        }
        #region Private members

        private LogLevel GetLogLevel(global::Sentry.SentryLevel level)
        {
            switch (level)
            {
                case global::Sentry.SentryLevel.Debug:
                    return LogLevel.Debug;
                case global::Sentry.SentryLevel.Info:
                    return LogLevel.Information;
                case global::Sentry.SentryLevel.Warning:
                    return LogLevel.Warning;
                case global::Sentry.SentryLevel.Error:
                    return LogLevel.Error;
                case global::Sentry.SentryLevel.Fatal:
                    return LogLevel.Critical;
                // Any level not listed above falls back to Debug.
                default:
                    return LogLevel.Debug;
            }
        }

        #endregion
    }
}
