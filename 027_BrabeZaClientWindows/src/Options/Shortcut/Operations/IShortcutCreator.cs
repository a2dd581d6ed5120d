/*
 * Builds shortcut entries from web links or app paths. It processes shortcut arrays for the
 * initial, uninstalled-app and missing-favicon cases, with CommitChanges, CancelChanges and Reset
 * as separate calls.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public interface IShortcutCreator
    {
        int AddedWebsiteShortcutsCount { get; }
        ShortcutInfo GetWebShortcut(string link);
        ShortcutInfo GetAppShortcut(string path);
        ShortcutInfo[] GetInitialShortcuts(ShortcutInfo[] currentShortcuts);
        ShortcutInfo[] GetUninstalledAppShortcuts(ShortcutInfo[] shortcutInfos);
        ShortcutInfo[] TryToFetchMissingFavIcons(ShortcutInfo[] shortcutInfos);
        void CancelChanges();
        void CommitChanges();
        void Reset();
    }
}
