/*
 * Caches the latest app version and download URL from the client adapter. The cache is refreshed
 * on demand by GetLatestAppInformation and also by the adapter's LatestAppChanged event, which
 * additionally raises LatestVersionChanged.
 */
using System;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    public class LatestAppVersionService : ILatestAppVersionService
    {
        private readonly ILogger<LatestAppVersionService> _logger;
        private readonly IWindowsClientAdapter _clientAdapter;

        public LatestAppVersionService(ILogger<LatestAppVersionService> logger, IXcClientManager xcClientManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            _clientAdapter = xcClientManager.GetClient();
            _clientAdapter.LatestAppChanged += ClientAdapter_LatestAppChanged;
        }

        public event Action<string> LatestVersionChanged;

        /// <summary>
        /// Written by both the pull and the push paths. It stays null until either one has seen a
        /// value.
        /// </summary>
        public string LatestAppVersion { get; private set; }

        public string LatestAppDownloadUrl { get; private set; }

        public (string, string) GetLatestAppInformation()
        {
            var latestAppInformation = _clientAdapter.LatestApp;
            // When the adapter has no data, the previously cached pair is returned unchanged,
            // which is (null, null) before any update.
            if (latestAppInformation != null)
            {
                LatestAppVersion = latestAppInformation.Version;
                LatestAppDownloadUrl = latestAppInformation.WebsiteUrl;
            }

            return (LatestAppVersion, LatestAppDownloadUrl);
        }

        private void ClientAdapter_LatestAppChanged(ILatestApp latestAppInformation)
        {
            // Both values are overwritten from the event, but subscribers receive only the
            // version. The URL has to be read from LatestAppDownloadUrl.
            LatestAppVersion = latestAppInformation.Version;
            LatestAppDownloadUrl = latestAppInformation.WebsiteUrl;

            _logger.LogDebug("Latest version update of version " + LatestAppVersion);

            LatestVersionChanged?.Invoke(LatestAppVersion);
        }
    }
}
