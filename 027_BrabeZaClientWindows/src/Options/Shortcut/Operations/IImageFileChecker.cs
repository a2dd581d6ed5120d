/*
 * Declares a single check of whether a disk location holds a valid image file.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    public interface IImageFileChecker
    {
        bool IsValidImageFile(DiskLocation imageFile);
    }
}
