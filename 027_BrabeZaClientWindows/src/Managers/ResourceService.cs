/*
 * Writes images to disk as PNG files and returns the path written, or a fallback value.
 * ExtractAppIconToDisk takes the largest image from the first icon group of a Win32 file. The two
 * Persist methods copy an image that is embedded as an application resource. Each method creates
 * the target directory through the disk service before writing. Failures are logged as warnings
 * and turned into a return value instead of being thrown.
 */
using System;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.IconLib;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;
using Common.Logging;
using BrabeZa.Utils;
using BrabeZa.Utils.Services;
using BrabeZa.Common.Shared.IO;
using Image = System.Drawing.Image;

namespace BrabeZa.Client.Windows.Managers
{
    public class ResourceService : IResourceService
    {
        private static readonly ILog Log = LogManager.GetLogger<ResourceService>();
        private readonly IEnvironmentService _environmentService;
        private readonly IDiskIOService _diskIOService;
        
        public ResourceService(
            IEnvironmentService environmentService, 
            IDiskIOService diskIOService)
        {
            _environmentService = environmentService;
            _diskIOService = diskIOService;
        }

        /// <summary>
        /// Returns defaultIconPath when the file is absent, yields no associated icon, or
        /// extraction fails; otherwise it returns the path of the PNG it wrote. The associated icon
        /// serves only as a gate: the image that gets saved comes from MultiIcon.
        /// </summary>
        public string ExtractAppIconToDisk(string appPath, DiskLocation targetIconlocation, string defaultIconPath)
        {
            // Param cleanup & defaults
            var result = defaultIconPath;
            
            appPath = appPath.GetSystem32FolderAlias();

            // Extract the relevant application icon from the Win32 file
            System.Drawing.Icon appIcon = null;
            // ExtractAssociatedIcon can throw for paths it cannot read, so the call is caught and
            // that application falls back to the default icon.
            try
            {
                // Appx apps will return false on File.Exists
                if (File.Exists(appPath))
                {
                    appIcon = System.Drawing.Icon.ExtractAssociatedIcon(appPath);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Cannot ExtractAssociatedIcon for " + appPath , ex);
            }

            if (appIcon == null)
            {
                return result;
            }
            
            try
            {
                // Find the resource for the application
                var multiIcon = new MultiIcon();
                // MultiIcon loads every icon group in the file, but only the first group is used
                // below.
                multiIcon.Load(appPath);
                                        
                var singleIcon = multiIcon.FirstOrDefault();
                if (singleIcon is { Count: > 0 })
                {
                    // Picks the first image whose height equals the tallest in the first group, so
                    // a group holding 16, 32, 48 and 256 px images yields the 256 px one. Both
                    // lambdas read the same group, so First always finds a match.
                    var largestImage = singleIcon.First(x => x.Size.Height == multiIcon.First().Max(h => h.Size.Height));

                    // The GDI bitmap is saved as PNG into memory, then decoded by BitmapFrame and
                    // re-encoded with WPF's PngBitmapEncoder for the file write.
                    var icon = new MemoryStream();
                    using (var bitmap = largestImage.Icon.ToBitmap())
                    {
                        bitmap.Save(icon, ImageFormat.Png);
                    }

                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(icon));
                    
                    // save encoded file to disk
                    if (!_diskIOService.IsDirectoryExists(targetIconlocation))
                    {
                        // create directory for icon store if it doesn't exist
                        _diskIOService.CreateDirectory(targetIconlocation);
                    }
                    
                    var targetarget = targetIconlocation.ToString();
                    // FileMode.Create overwrites any icon already stored at this location.
                    using (var file = new FileStream(targetarget, FileMode.Create))
                    {
                        encoder.Save(file);
                    }

                    // result changes only after encoder.Save returns, so any exception before this
                    // point leaves the default path as the return value.
                    result = targetarget;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Cannot extract app icon for " +appPath , ex);
            }

            return result;
        }

        /// <summary>
        /// Saves a binary image to disk that is present as assembly resource
        /// </summary>
        public string PersistAResourceImageToDisk(DiskLocation targetIconlocation, String resourcePath)
        {
            try
            {
                if (!_diskIOService.IsDirectoryExists(targetIconlocation))
                {
                    _diskIOService.CreateDirectory(targetIconlocation);
                }

                // resourcePath is a composite format string whose {0} receives the target file
                // name; for example, "icons/{0}" with FileName "a.png" becomes "icons/a.png".
                var iconUri = new Uri(String.Format(resourcePath, targetIconlocation.FileName), UriKind.RelativeOrAbsolute);

                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(iconUri));

                using (var file = new FileStream(targetIconlocation.ToString(), FileMode.Create))
                {
                    encoder.Save(file);
                }

                return targetIconlocation.ToString();
                
            }
            catch (Exception ex)
            {
                Log.Warn("Failed to persist icon from resource", ex);
            }

            // An empty string is the failure value callers receive here, rather than a default
            // path.
            return "";
        }

        /// <summary>
        /// Saves a binary image to disk that is present as assembly resource
        /// Will return an empty string if acess is not possible
        /// </summary>
        public string PersistAResourceImageToDiskFromApplicationAssembly(DiskLocation targetIconlocation, string resourceSubFolder)
        {
            try
            {
                if (!_diskIOService.IsDirectoryExists(targetIconlocation))
                {
                    _diskIOService.CreateDirectory(targetIconlocation);
                }

                // resourceSubFolder is concatenated directly with the file name, so it must end
                // with its own separator; for example, "Images/" and "a.png" give "Images/a.png".
                StreamResourceInfo info = Application.GetResourceStream(new Uri(resourceSubFolder + targetIconlocation.FileName, UriKind.Relative));

                // When no resource matches, nothing is written, yet the target path is still
                // returned below.
                if (info != null)
                {
                    using (var resourceStream = info.Stream)
                    {
                        // The resource is decoded with System.Drawing and saved as PNG whatever
                        // format it was stored in.
                        Image image = Image.FromStream(resourceStream);
                        image.Save(targetIconlocation.ToString(), ImageFormat.Png);
                    }
                }

                return targetIconlocation.ToString();

            }
            catch (Exception ex)
            {
                Log.Warn($"Failed to persist icon from resource, file is {targetIconlocation.FileName}", ex);
            }

            return "";
        }
    }
}
