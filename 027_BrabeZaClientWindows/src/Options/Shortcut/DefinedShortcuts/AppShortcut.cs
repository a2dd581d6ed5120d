/*
 * Wraps a local application or protocol path as a shortcut. The constructor marks it as an app
 * path and passes the path to Prepare, which sets the name and, unless told not to, writes the
 * app's icon to disk and points IconPath at it. Subclasses turn extraction off so they can set
 * their own name or icon first.
 */
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using System;

namespace BrabeZa.Client.Windows.Options.Shortcut.DefinedShortcuts
{
    public class AppShortcut : ShortcutInfo
    {
        private readonly IResourceService _resourceService;
        private readonly IShortcutConsts _shortcutConsts;

        public AppShortcut(IResourceService resourceService, IShortcutConsts shortcutConsts, string path, bool autoExtractIcon = true)
        {
            _resourceService = resourceService;
            _shortcutConsts = shortcutConsts;
            Type = ShortcutType.AppPath;
            Prepare(path, autoExtractIcon);

        }

        protected void Prepare(string path, bool autoExtractIcon = true)
        {
            // A null or empty path leaves PathOrLink, Name and IconPath unset, so a subclass can
            // construct with no path and call Prepare once it knows one.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            PathOrLink = path;
            Name = PathOrLink.GetDescriptiveName();
            if (autoExtractIcon)
            {
                // The icon file is named after the shortcut with spaces turned into underscores,
                // so "My App" is saved as "My_App.png" in the shortcut image folder.
                IconPath = _resourceService.ExtractAppIconToDisk(PathOrLink, new BrabeZa.Common.Shared.IO.DiskLocation(BrabeZa.Common.Shared.IO.DiskArea.ApplicationData, _shortcutConsts.ShortcutImageFolderSubPath, Name.Replace(" ", "_") + ".png"), _shortcutConsts.DefaultShortcutLocation.ToString());
            }

        }
    }
}
