/*
 * Adapts the Microsoft.Extensions.Logging ILogger interface to a Common.Logging ILog obtained by
 * name, so ILogger calls go through the Common.Logging setup. Log checks IsEnabled first, then
 * forwards the formatted message and the exception to the matching ILog method.
 */
using System;
using Common.Logging;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace BrabeZa.Client.Windows.Framework.Logging
{
    public class NetCoreLogger : ILogger
    {
        private readonly ILog _log;

        public NetCoreLogger(string name)
        {
            _log = LogManager.GetLogger(name);
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // Returns null, so no scope state reaches the log.
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Information maps to Info, Warning to Warn and Critical to Fatal; LogLevel.None and
            // unknown values report disabled, so Log drops them.
            switch (logLevel)
            {
                case LogLevel.Trace: return _log.IsTraceEnabled;
                case LogLevel.Debug: return _log.IsDebugEnabled;
                case LogLevel.Information: return _log.IsInfoEnabled;
                case LogLevel.Warning: return _log.IsWarnEnabled;
                case LogLevel.Error: return _log.IsErrorEnabled;
                case LogLevel.Critical: return _log.IsFatalEnabled;

                default: return false;
            }
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Checking first means the formatter only runs for levels that will be written; e.g. a
            // Debug call with debug disabled never builds its message.
            if (!IsEnabled(logLevel))
                return;

            switch (logLevel)
            {
                case LogLevel.Trace:
                    _log.Trace(formatter(state, exception), exception);
                    break;

                case LogLevel.Debug:
                    _log.Debug(formatter(state, exception), exception);
                    break;

                case LogLevel.Information:
                    _log.Info(formatter(state, exception), exception);
                    break;

                case LogLevel.Warning:
                    _log.Warn(formatter(state, exception), exception);
                    break;

                case LogLevel.Error:
                    _log.Error(formatter(state, exception), exception);
                    break;

                case LogLevel.Critical:
                    _log.Fatal(formatter(state, exception), exception);
                    break;
            }
        }
    }
}
