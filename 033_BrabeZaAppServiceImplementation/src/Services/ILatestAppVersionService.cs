/*
 * Gives the latest version and download URL, readable separately or as one tuple, with an event
 * carrying a version string.
 */
using System;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface ILatestAppVersionService
    {
        event Action<string> LatestVersionChanged;

        string LatestAppVersion { get; }

        string LatestAppDownloadUrl { get; }

        (string latestVersion, string latestDownloadUrl) GetLatestAppInformation();
    }
}
