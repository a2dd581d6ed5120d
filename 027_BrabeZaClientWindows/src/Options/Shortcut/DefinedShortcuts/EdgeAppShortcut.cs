/*
 * Builds the default-browser shortcut for Edge around the "microsoft-edge:" protocol path instead
 * of an executable.
 */
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Utils.Services.Platform;
using BrabeZa.Common.Shared.IO;
using System;


namespace BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts
{
    public class EdgeAppShortcut : AppShortcut
    {
        public EdgeAppShortcut(IResourceService resourceService, IShortcutConsts shortcutConsts, IPlatformServices platformServices)
            : base(resourceService, shortcutConsts, "microsoft-edge:", false)
        {
            IsDefaultBrowser = true;
            Name = "Edge";
            // Extraction was turned off in the base call so the name could be replaced first; the
            // icon is then saved as "Edge.png" rather than under a name derived from the protocol
            // path.
            IconPath = resourceService.ExtractAppIconToDisk(PathOrLink, new BrabeZa.Common.Shared.IO.DiskLocation(BrabeZa.Common.Shared.IO.DiskArea.ApplicationData, shortcutConsts.ShortcutImageFolderSubPath, Name.Replace(" ", "_") + ".png"), shortcutConsts.DefaultShortcutLocation.ToString());
        }
    }
}
