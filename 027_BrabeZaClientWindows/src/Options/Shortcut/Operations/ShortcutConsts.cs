/*
 * Holds the shortcut icon locations: a pack URI template for bundled icon images and the default
 * icon "default-fav.png" in the "ShortcutIcons" folder under application data. That folder is also
 * where downloaded and extracted icons are written.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public class ShortcutConsts : IShortcutConsts
    {
        /// <summary>
        /// The {0} placeholder takes a resource image file name.
        /// </summary>
        private const string _predefinedFavIconResourcePath = @"pack://application:,,,/BrabeZa.Client.Windows;component/Resources/Shortcuts/{0}";
        public string PredefinedFavIconResourcePath => _predefinedFavIconResourcePath;
        public string ShortcutImageFolderSubPath => _defaultShortcutLocation.Folder;
        public DiskLocation DefaultShortcutLocation => _defaultShortcutLocation;

        /// <summary>
        /// The getter builds a new DiskLocation on every access, so callers never share one
        /// instance.
        /// </summary>
        private DiskLocation _defaultShortcutLocation => new DiskLocation(DiskArea.ApplicationData, @"ShortcutIcons\", @"default-fav.png");

    }
}
