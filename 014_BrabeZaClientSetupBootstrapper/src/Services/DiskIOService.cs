/*
 * Checks whether a file exists through File.Exists, which returns false rather than throwing on
 * null or invalid paths.
 */
using System.IO;

namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public class DiskIOService : IDiskIOService
    {
        public bool IsFileExists(string fullPath)
        {
            return File.Exists(fullPath);
        }
    }
}
