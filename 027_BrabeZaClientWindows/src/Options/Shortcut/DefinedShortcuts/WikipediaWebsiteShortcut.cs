/*
 * Predefined Wikipedia shortcut whose icon comes from a bundled resource instead of a network
 * download.
 */
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Common.Shared.IO;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts
{
    public class WikipediaWebsiteShortcut : WebsiteShortcut
    {
        public WikipediaWebsiteShortcut(IShortcutConsts shortcutConsts, IFavIconDownloader favIconDownloader, IResourceService resourceService,
            IEventAggregator eventAggregator)
            : base(shortcutConsts, favIconDownloader, eventAggregator, "https://www.wikipedia.org", false)
        {

            // The base call disabled download, so the bundled image written as "wikipedia.org.png"
            // is the only icon source and no completion event is published.
            IconPath = resourceService.PersistAResourceImageToDisk(new DiskLocation(DiskArea.ApplicationData, shortcutConsts.ShortcutImageFolderSubPath, @"wikipedia.org.png"), shortcutConsts.PredefinedFavIconResourcePath);
        }
    }
}
