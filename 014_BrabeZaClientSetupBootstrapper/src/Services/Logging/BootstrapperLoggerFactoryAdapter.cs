/*
 * Routes Common.Logging output from the libraries into the Burn log. The adapter creates one
 * BootstrapperLogger per requested logger name. Each logger formats the text with the base class's
 * formatting and hands it, with a mapped level, to IWixBootstrapper.Log.
 */
using System;
using Common.Logging;
using Common.Logging.Configuration;
using Common.Logging.Simple;
using BurnLogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

namespace BrabeZa.Client.Setup.Bootstrapper.Services.Logging
{
    /// <summary>
    /// Writes Common.Logging output of the libraries into the Burn log.
    /// </summary>
    public class BootstrapperLoggerFactoryAdapter : AbstractSimpleLoggerFactoryAdapter
    {
        private readonly IWixBootstrapper _bootstrapper;

        public BootstrapperLoggerFactoryAdapter(IWixBootstrapper bootstrapper)
            : base(new NameValueCollection())
        {
            _bootstrapper = bootstrapper ?? throw new ArgumentNullException(nameof(bootstrapper));
            // Level All lets every message through. The base adapter passes this level to each
            // logger it creates.
            Level = LogLevel.All;
        }

        protected override global::Common.Logging.ILog CreateLogger(string name, LogLevel level, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
        {
            return new BootstrapperLogger(_bootstrapper, name, level, showLevel, showDateTime, showLogName, dateTimeFormat);
        }

        private class BootstrapperLogger : AbstractSimpleLogger
        {
            private readonly IWixBootstrapper _bootstrapper;

            public BootstrapperLogger(IWixBootstrapper bootstrapper, string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
                : base(logName, logLevel, showLevel, showDateTime, showLogName, dateTimeFormat)
            {
                _bootstrapper = bootstrapper;
            }

            /// <summary>
            /// FormatOutput adds the level, date and name only as the show flags given to the
            /// constructor ask, then appends the message and any exception text.
            /// </summary>
            protected override void WriteInternal(LogLevel level, object message, Exception exception)
            {
                var text = new System.Text.StringBuilder();
                FormatOutput(text, level, message, exception);
                _bootstrapper.Log(ToBurnLevel(level), text.ToString());
            }

            /// <summary>
            /// Burn has fewer levels than Common.Logging. Info, Warn and any other level fall to
            /// Standard, so warnings are not written as errors in the Burn log.
            /// </summary>
            private static BurnLogLevel ToBurnLevel(LogLevel level)
            {
                switch (level)
                {
                    case LogLevel.Trace: return BurnLogLevel.Verbose;
                    case LogLevel.Debug: return BurnLogLevel.Debug;
                    case LogLevel.Error:
                    case LogLevel.Fatal: return BurnLogLevel.Error;
                    default: return BurnLogLevel.Standard;
                }
            }
        }
    }
}
