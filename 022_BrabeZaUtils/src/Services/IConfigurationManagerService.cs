/*
 * Abstracts locating the per-user config file and the app's data folder, and creating directories.
 */
namespace BrabeZa.Utils.Services
{
    public interface IConfigurationManagerService
    {
        string GetUserConfigFilePath();
        string GetLocalAppDataPathForTheApp();
        void CreateDirectory(string directoryPath);
    }
}
