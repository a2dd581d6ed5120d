/*
 * Reports that creating a website shortcut has finished. It carries a success flag and the
 * shortcut; ShortcutCreator publishes it on the UI thread.
 */
using BrabeZa.Client.Windows.Options.Shortcut.Operations;

namespace BrabeZa.Client.Windows.Options.Shortcut.Events
{
    public class CreatingWebShortcutCompletedEvent
    {
        public CreatingWebShortcutCompletedEvent(bool isSuccess, ShortcutInfo shortcut)
        {
            IsSuccess = isSuccess;
            Shortcut = shortcut;
        }

        public bool IsSuccess { get; set; }
        public ShortcutInfo Shortcut { get; set; }
    }
}
