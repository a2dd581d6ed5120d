/*
 * Supplies shortcut constants: the predefined favicon resource path, the image folder sub-path and
 * the default shortcut location.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public interface IShortcutConsts
    {
        string PredefinedFavIconResourcePath { get; }
        string ShortcutImageFolderSubPath { get; }
        DiskLocation DefaultShortcutLocation { get; }
    }
}
