/*
 * Predefined Google shortcut whose icon comes from a bundled resource instead of a network
 * download.
 */
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Common.Shared.IO;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts
{
    public class GoogleWebsiteShortcut : WebsiteShortcut
    {
        public GoogleWebsiteShortcut(IShortcutConsts shortcutConsts, IFavIconDownloader favIconDownloader, IResourceService resourceService, IEventAggregator eventAggregator)
            : base(shortcutConsts, favIconDownloader, eventAggregator, "https://www.google.com", false)
        {
            // Download is disabled in the base call, so no background fetch runs and no completion
            // event is published; the bundled image is written as "google.com.png" and used as the
            // icon.
            IconPath = resourceService.PersistAResourceImageToDisk(new DiskLocation(DiskArea.ApplicationData, shortcutConsts.ShortcutImageFolderSubPath, @"google.com.png"), shortcutConsts.PredefinedFavIconResourcePath);
        }
    }
}
