/*
 * Shortcut options screen with the shortcuts in an observable collection, a selected shortcut, and
 * save or cancel actions for changes.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;

namespace BrabeZa.Client.Windows.Options.Shortcut
{
    public interface IShortcutOptionsViewModel : IScreen
    {
        void SaveChanges();
        void CancelChanges();
        ShortcutInfo SelectedShortcut { get; set; }
        ObservableCollection<ShortcutInfo> Shortcuts { get; }
    }
}
