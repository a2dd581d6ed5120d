/*
 * Caches the latest app version and download URL published by the client adapter. The values are
 * refreshed when the adapter raises its change event, which also notifies LatestVersionChanged
 * with the version alone. They are also refreshed whenever GetLatestAppInformation polls the
 * adapter.
 */
using System;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Services;

public class LatestAppVersionService : ILatestAppVersionService
{
    public event Action<string> LatestVersionChanged;
    public string LatestAppVersion { get; private set; }
    public string LatestAppDownloadUrl { get; private set; }

    private readonly ILogger<LatestAppVersionService> _logger;
    private readonly IWindowsClientAdapter _clientAdapter;

    public LatestAppVersionService(ILogger<LatestAppVersionService> logger, IXcClientManager xcClientManager)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _clientAdapter = xcClientManager.GetClient();
        _clientAdapter.LatestAppChanged += ClientAdapter_LatestAppChanged;
    }

    public (string Version, string DownloadUrl) GetLatestAppInformation()
    {
        var latestAppInformation = _clientAdapter.LatestApp;

        // When the adapter has no information, the previously cached pair is returned unchanged.
        // Before any update both values are null.
        if (latestAppInformation != null)
        {
            LatestAppVersion = latestAppInformation.Version;
            LatestAppDownloadUrl = latestAppInformation.WebsiteUrl;
        }

        return (LatestAppVersion, LatestAppDownloadUrl);
    }

    private void ClientAdapter_LatestAppChanged(ILatestApp latestAppInformation)
    {
        LatestAppVersion = latestAppInformation.Version;
        LatestAppDownloadUrl = latestAppInformation.WebsiteUrl;

        _logger.LogDebug($"Latest version update of version {LatestAppVersion}");
        // Subscribers receive only the version; the download URL must be read from the property.
        LatestVersionChanged?.Invoke(LatestAppVersion);
    }
}
