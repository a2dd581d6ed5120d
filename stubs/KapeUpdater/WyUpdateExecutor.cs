// Stand-in for KAPE.Updater's WyUpdate executor, which runs the wyUpdate program to install an update: there is no
// updater program here, so it records and logs each request it gets.
using System.Collections.Generic;
using KAPE.Updater.Interfaces;
using Microsoft.Extensions.Logging;

namespace KAPE.Updater.UpdaterStrategies.WyUpdate
{
    public class WyUpdateExecutor : IUpdateExecutor
    {
        private readonly ILogger<WyUpdateExecutor> _logger;
        private readonly List<(bool Foreground, string BaseUrl)> _requests = new List<(bool, string)>();

        public WyUpdateExecutor(ILogger<WyUpdateExecutor> logger)
        {
            _logger = logger;
        }

        public bool Started { get; private set; }

        public IReadOnlyList<(bool Foreground, string BaseUrl)> Requests
        {
            get { lock (_requests) { return _requests.ToArray(); } }
        }

        public void Start()
        {
            Started = true;
            _logger.LogInformation("WyUpdate executor started (stand-in: no updater program)");
        }

        public void PerformUpdate(bool foregroundUpdate, string autoUpdateBaseUrl = "")
        {
            lock (_requests)
            {
                _requests.Add((foregroundUpdate, autoUpdateBaseUrl));
            }

            _logger.LogInformation($"WyUpdate update requested, foreground: {foregroundUpdate}, base url: {autoUpdateBaseUrl}");
        }
    }
}
