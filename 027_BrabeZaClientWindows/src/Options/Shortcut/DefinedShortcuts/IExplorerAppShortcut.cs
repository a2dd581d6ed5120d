/*
 * Builds the Internet Explorer default-browser shortcut once the browser's install path is known.
 */
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Utils.Services.Platform;

namespace BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts
{
    public class IExplorerAppShortcut : AppShortcut
    {
        public IExplorerAppShortcut(IResourceService resourceService, IShortcutConsts shortcutConsts, IPlatformServices platformServices)
            : base(resourceService, shortcutConsts, string.Empty, false)
        {
            IsDefaultBrowser = true;

            var iExplorerPath = platformServices.GetIExplorerFilePath();
            // The base call passed an empty path, so Prepare set nothing; only a found path gives
            // the shortcut a path, name and icon. Otherwise it stays flagged as default browser
            // with no path.
            if (!string.IsNullOrEmpty(iExplorerPath))
            {
                Prepare(iExplorerPath, autoExtractIcon: true);
            }
        }
    }
}
