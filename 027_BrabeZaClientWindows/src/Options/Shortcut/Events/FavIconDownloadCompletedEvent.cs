/*
 * Reports the end of a website shortcut's background favicon download, with whether an icon was
 * saved and which shortcut it belongs to.
 */
using BrabeZa.Client.Windows.Options.Shortcut.Operations;

namespace BrabeZa.Client.Windows.Options.Shortcut.Events
{
    public class FavIconDownloadCompletedEvent
    {
        public FavIconDownloadCompletedEvent(bool isSuccess, ShortcutInfo shortcut)
        {
            IsSuccess = isSuccess;
            Shortcut = shortcut;
        }

        public bool IsSuccess { get; set; }
        public ShortcutInfo Shortcut { get; set; }
    }
}
