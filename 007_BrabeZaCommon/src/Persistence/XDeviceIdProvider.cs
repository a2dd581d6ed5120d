/*
 * Keeps a machine-wide device id, stored as the first value name, not value data, under
 * HKEY_LOCAL_MACHINE\SOFTWARE\Classes\XDeviceID. Reading and creating each reconfigure the path of
 * the shared storage instance, so every call sets the path it needs before use.
 */
using System;

namespace BrabeZa.Common.Persistence
{
    public class XDeviceIdProvider : IXDeviceIdProvider
    {
        private const string _xDeviceIdRegistryKeyName = "XDeviceID";
        private const string _xDeviceIdRegistryPath = @"SOFTWARE\Classes\";

        private readonly IUserRegistryStorage _registryStorage;

        public XDeviceIdProvider(IUserRegistryStorage registryStorage)
        {
            _registryStorage = registryStorage.FromLocalMachine();
        }

        public string GetXDeviceId()
        {
            // The path is reset on every read because CreateXDeviceIdIfEmpty leaves the instance
            // pointing at the XDeviceID key itself.
            return _registryStorage.FromPath(_xDeviceIdRegistryPath).LoadKeyName(_xDeviceIdRegistryKeyName, 0);
        }

        public void CreateXDeviceIdIfEmpty()
        {
            var xDeviceId = GetXDeviceId();
            if (string.IsNullOrEmpty(xDeviceId))
            {
                xDeviceId = "{" + Guid.NewGuid() + "}";
                // The id is a braced GUID written as the value name, with empty-string data.
                // AppendKeyType(false) keeps that name free of a _String suffix, so the next read
                // returns exactly the braced GUID.
                _registryStorage.FromPath(@"SOFTWARE\Classes\XDeviceID").AppendKeyType(false).Save(xDeviceId, string.Empty);
            }
        }
    }
}
