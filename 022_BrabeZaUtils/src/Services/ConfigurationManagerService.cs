/*
 * Wraps System.Configuration and file-system calls behind IConfigurationManagerService. It finds
 * the per-user roaming-and-local config file and derives the app's data folder from that file's
 * location.
 */
using System.Configuration;
using System.IO;

namespace BrabeZa.Utils.Services
{
    public class ConfigurationManagerService : IConfigurationManagerService
    {
        public string GetUserConfigFilePath()
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            return config.FilePath;
        }

        public string GetLocalAppDataPathForTheApp()
        {
            // Starts at the folder holding the config file and climbs two parents, so the result
            // is that folder's grandparent.
            string versionInfo = new FileInfo(GetUserConfigFilePath()).Directory.Parent.Parent.FullName;
            return versionInfo;
        }

        public void CreateDirectory(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
        }
    }
}
