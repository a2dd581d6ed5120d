/*
 * Builds the default mail client shortcut for the built-in Windows mail handler, reached through
 * the "mailto:" protocol.
 */
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts
{
    public class WindowsMailClientAppShortcut : AppShortcut
    {
        public WindowsMailClientAppShortcut(IShortcutConsts shortcutConsts, IResourceService resourceService)
            : base(resourceService, shortcutConsts, "mailto:", false)
        {
            IsDefaultMailClient = true;
            Name = "Windows Mail";
            // Icon extraction is off in the base call because "mailto:" is not a file; the name is
            // fixed and the icon is written from the bundled "windows-mail.png" resource.
            IconPath = resourceService.PersistAResourceImageToDisk(new DiskLocation(DiskArea.ApplicationData, shortcutConsts.ShortcutImageFolderSubPath, @"windows-mail.png"), shortcutConsts.PredefinedFavIconResourcePath);
        }
    }
}
