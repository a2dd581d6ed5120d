/*
 * Keeps Sentry statistics in a JSON file and exposes the latest copy through IOptionsMonitor.
 * Initialize must run before CurrentValue is read, because CurrentValue is null until then; a
 * failed load falls back to a new SentryStats. Get ignores the name. Save updates CurrentValue
 * only after the file write returns.
 */
using System;
using Common.Logging;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.Common.Shared.Sentry;
using Microsoft.Extensions.Options;

namespace BrabeZa.Utils.Services.Reporting
{
    public class SentryStatsStorage : JsonFileStorage<SentryStats>, IOptionsMonitor<SentryStats>
    {
        private static readonly ILog Log = LogManager.GetLogger<SentryStatsStorage>();

        public SentryStatsStorage(IDiskIOService diskIOService, DiskFile file) : base(diskIOService, file)
        {
        }

        public SentryStats CurrentValue { get; private set; }

        public void Initialize()
        {
            try
            {
                CurrentValue = Load();
            }
            catch (Exception e)
            {
                Log.Error("Error loading sentry stats", e);
                CurrentValue = new SentryStats();
            }
        }

        public SentryStats Get(string name)
        {
            return CurrentValue;
        }

        public IDisposable OnChange(Action<SentryStats, string> listener)
        {
            return null;
        }

        public override void Save(SentryStats value)
        {
            base.Save(value);
            CurrentValue = value;
        }
    }
}
