/*
 * Decides whether a disk location holds a readable image by loading it with System.Drawing and
 * disposing it at once. Any exception, such as a missing file or an unsupported format, is logged
 * at info level and gives false.
 */
namespace BrabeZa.Client.Windows.Options.Shortcut.Operations
{
    using System;
    using System.Drawing;
    using global::Common.Logging;
    using BrabeZa.Common.Shared.IO;

    public class ImageFileChecker : IImageFileChecker
    {
        private static readonly ILog Log = LogManager.GetLogger<ImageFileChecker>();

        public bool IsValidImageFile(DiskLocation iOLocation)
        {
            var path = "";
            try
            {
                path = iOLocation.ToString();

                using (Image.FromFile(path))
                {
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Info("Given file is not a valid image file, file name is " + path, e);

                return false;
            }
        }
    }
}
