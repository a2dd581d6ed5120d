/*
 * Makes sure the Sentry cache folder from the bound settings exists, creating it through the disk
 * service when it is missing. TryInit logs and returns false when no folder is configured or when
 * creation throws. It returns true when the folder already exists or was created.
 */
using System;
using System.IO;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Sentry;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.Common.Sentry
{
    public class SentryCacheManager : ISentryCacheManager
    {
        private readonly ILogger<SentryCacheManager> _logger;
        private readonly IDiskIOService _diskIOService;
        private readonly IOptions<SentrySettings> _settings;

        public SentryCacheManager(ILogger<SentryCacheManager> logger,
            IDiskIOService diskIOService,
            IOptions<SentrySettings> settings)
        {
            _logger = logger;
            _diskIOService = diskIOService;
            _settings = settings;
            // The folder is logged at construction, before TryInit is ever called.
            _logger.LogInformation($"Sentry cache folder: \"{_settings.Value?.CacheFolder}\"");
        }

        public bool TryInit()
        {
            // A null settings value and an unset folder both give null here.
            DiskFolder folder = _settings.Value?.CacheFolder;

            if (folder == null)
            {
                _logger.LogInformation("Sentry cache folder is not set");
                return false;
            }

            if (!_diskIOService.IsDirectoryExists(folder))
            {
                _logger.LogInformation("Sentry cache folder does not exist, creating");

                try
                {
                    _diskIOService.CreateDirectory(folder);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error creating Sentry cache folder");
                    // Creation errors are logged and reported as false rather than rethrown.
                    return false;
                }
            }

            return true;
        }

    }
}
