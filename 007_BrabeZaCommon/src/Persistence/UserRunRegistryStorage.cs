/*
 * Adds and removes named string values in the current user's Run key, which Windows reads to start
 * programs at logon. Delete does nothing when the key or value is missing. Save creates the key if
 * needed and overwrites an existing value of the same name.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace BrabeZa.Common.Persistence
{
    public class UserRunRegistryStorage : IUserRunRegistryStorage
    {
        private const string RegPath = @"Software\Microsoft\Windows\CurrentVersion\Run";

        private readonly ILogger<UserRunRegistryStorage> _logger;

        public UserRunRegistryStorage(ILogger<UserRunRegistryStorage> logger)
        {
            _logger = logger;
        }

        public void Delete(string valueName)
        {
            _logger.LogDebug("Deleting " + Registry.CurrentUser.Name + " \\ " + RegPath + @" \ " + valueName);
            using (var key = Registry.CurrentUser.OpenSubKey(RegPath, true))
            {
                if (key == null)
                {
                    return;
                }

                // Passing false suppresses the exception for a value that does not exist.
                key.DeleteValue(valueName, false);
            }
        }

        public void Save(string valueName, string value)
        {
            _logger.LogDebug("Saving " + Registry.CurrentUser.Name + "\\" + RegPath + "\\" + valueName + "\\" + value);
            var registryKey = Registry.CurrentUser.OpenSubKey(RegPath, true) ?? Registry.CurrentUser.CreateSubKey(RegPath);
            registryKey.SetValue(valueName, value, RegistryValueKind.String);
            registryKey.Close();
        }
    }
}
