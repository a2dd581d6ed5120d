/*
 * Turns a typed link into a website shortcut with a normalised https or http address and the
 * default icon. Unless disabled, it starts a background favicon download. A successful download
 * changes the icon on the UI thread, and a completion event is published whether or not it
 * succeeds.
 */
using System.Threading.Tasks;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Options.Shortcut.Events;

namespace BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts
{
    public class WebsiteShortcut : ShortcutInfo
    {
        private readonly IFavIconDownloader _favIconDownloader;
        /// <summary>
        /// A fresh id per shortcut that keys this download in the downloader, so CancelGetFavIcon
        /// stops only this shortcut's request.
        /// </summary>
        private string _uniqueId;

        public WebsiteShortcut(IShortcutConsts shortcutConsts, IFavIconDownloader favIconDownloader, IEventAggregator eventAggregator, string link, bool downloadIcon = true)
        {
            _favIconDownloader = favIconDownloader;
            _uniqueId = System.Guid.NewGuid().ToString();

            Type = ShortcutType.WebsiteLink;
            // The default icon is set before the empty-link check, so even a shortcut with no link
            // has an icon path.
            IconPath = shortcutConsts.DefaultShortcutLocation.ToString();

            if (string.IsNullOrEmpty(link))
            {
                return;
            }
            PathOrLink = link.ToLower();
            if (!PathOrLink.ToLower().StartsWith("https://") && !PathOrLink.ToLower().StartsWith("http://"))
            {
                PathOrLink = "https://" + PathOrLink;
            }

            Name = PathOrLink;

            if (downloadIcon)
            {
                // The download runs off the calling thread. IconPath is changed only through the
                // UI thread. The completion event is published on success and on failure, so
                // listeners always learn when the attempt ends.
                Task.Run(() =>
                {
                    var isFavIconFound = favIconDownloader.GetFavIcon(link, _uniqueId);

                    if (isFavIconFound)
                    {
                        Execute.OnUIThread(() => { IconPath = favIconDownloader.GetFavIconFullPath(link).ToString(); });
                    }
                    eventAggregator.PublishOnBackgroundThread(new FavIconDownloadCompletedEvent(isFavIconFound, this));
                });
            }
        }

        public void CancelGetFavIcon()
        {
            _favIconDownloader.CancelGetFavIcon(_uniqueId);
        }
    }
}
