/*
 * Declares writing images to disk: an application's icon with a fallback icon path, or a resource
 * image, with a separate method for the application assembly. Each returns a string.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Windows.Managers
{
    public interface IResourceService
    {
        string ExtractAppIconToDisk(string appPath, DiskLocation targetIconlocation, string defaultIconPath);
        string PersistAResourceImageToDisk(DiskLocation targetIconlocation, string resourcePath);
        string PersistAResourceImageToDiskFromApplicationAssembly(DiskLocation targetIconlocation, string resourcePath);
    }
}
