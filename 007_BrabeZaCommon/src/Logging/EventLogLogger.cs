using System;
using System.Diagnostics;
using BrabeZa.Common.Shared.Configuration;
using Microsoft.Extensions.Configuration;

namespace BrabeZa.Common.Logging
{
    /// <summary>
    /// Writes start-up steps to the Windows event log, before the host's logging exists. Off Windows
    /// there is no event log and the entries go nowhere.
    /// </summary>
    public class EventLogLogger
    {
        private const string Source = "BrabeZa";

        public void WriteEntry(string message, EventLogEntryType type, int eventId)
        {
            if (!OperatingSystem.IsWindows())
            {
                return;
            }

            try
            {
                EventLog.WriteEntry(Source, message, type, eventId);
            }
            catch (Exception)
            {
                // The source may not be registered; start-up goes on without the entry.
            }
        }
    }

    /// <summary>
    /// ShouldLog follows the EnableLogging setting, re-read on every call.
    /// </summary>
    public class LogSettings : ILogSettings
    {
        private readonly IConfiguration _configuration;

        public LogSettings(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public bool ShouldLog => _configuration.GetValue<bool>("EnableLogging");
    }
}
