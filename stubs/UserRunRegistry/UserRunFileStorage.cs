// Stand-in for the HKCU\Software\Microsoft\Windows\CurrentVersion\Run registry key (007 UserRunRegistryStorage),
// which Microsoft.Win32.Registry can't open off Windows: the Run values are kept as name/value pairs in a JSON
// file in the data folder (Registry/HKCU_Run.json). Chosen by 010 Program.Configure on a machine that isn't Windows.
using System.Collections.Generic;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.StandIns
{
    public class UserRunFileStorage : IUserRunRegistryStorage
    {
        public static readonly DiskFile File = new DiskFile(DiskArea.Data, "Registry", "HKCU_Run.json");

        private readonly JsonFileStorage<Dictionary<string, string>> _storage;
        private readonly ILogger<UserRunFileStorage> _logger;

        public UserRunFileStorage(IDiskIOService diskIoService, ILogger<UserRunFileStorage> logger)
        {
            _storage = new JsonFileStorage<Dictionary<string, string>>(diskIoService, File);
            _logger = logger;
        }

        public void Save(string valueName, string value)
        {
            _logger.LogDebug("Saving " + File + " \\ " + valueName + " \\ " + value);
            var values = _storage.Load();
            values[valueName] = value;
            _storage.Save(values);
        }

        public void Delete(string valueName)
        {
            _logger.LogDebug("Deleting " + File + " \\ " + valueName);
            var values = _storage.Load();
            if (values.Remove(valueName))
                _storage.Save(values);
        }
    }
}
