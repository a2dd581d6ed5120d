/*
 * Turns an icon name into a file path string for a toast. A file already at the name's full path
 * is used as it is. Otherwise the resource service is asked to write a matching image from the
 * application assembly's /Resources/ folder to that path. Only if that call returns empty is a
 * placeholder logo under the common assembly location used, and only when that placeholder file
 * exists.
 */
using Common.Logging;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Notification.App.Notifications;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Notification.App.Notifications;

public class ToastMessageIconExtractor : IToastMessageIconExtractor
{
    private static readonly ILog Log = LogManager.GetLogger<ToastMessageIconExtractor>();
    private readonly IDiskIOService _diskIOService;
    private readonly IResourceService _resourceService;

    public ToastMessageIconExtractor(IDiskIOService diskIOService, IResourceService resourceService)
    {
        _diskIOService = diskIOService;
        _resourceService = resourceService;
    }

    public string ExtractIcon(string iconName)
    {
        // Null or empty names return an empty string without touching the disk.
        if (string.IsNullOrEmpty(iconName))
        {
            return string.Empty;
        }

        DiskLocation diskLocationForIcon = new DiskLocation(DiskArea.FullPath, iconName);
        if (!_diskIOService.IsFileExists(diskLocationForIcon) &&
            string.IsNullOrEmpty(_resourceService.PersistAResourceImageToDiskFromApplicationAssembly(diskLocationForIcon, @"/Resources/")))
        {
            // Use placeholder icon as default
            var placeholderIconLocation = new DiskLocation(DiskArea.CommonAssemblyLocation, @"Assets\en-US", "150x150Logo.scale-400.png");
            if (_diskIOService.IsFileExists(placeholderIconLocation))
            {
                diskLocationForIcon = placeholderIconLocation;
            }
        }

        // If neither the icon nor the placeholder exists, the original missing location is still
        // returned.
        return diskLocationForIcon.ToString();
    }
}
