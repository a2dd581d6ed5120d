/*
 * Reads and writes values under HKEY_LOCAL_MACHINE\SOFTWARE\Classes. Load addresses a value with a
 * dotted key of the form subkey.valueName, LoadKeyName returns a value's name by position, and
 * Create writes one value into a subkey. The readers log every failure and return a default.
 * Create logs and then rethrows.
 */
using System;
using BrabeZa.Common.Management;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace BrabeZa.Common.Persistence
{
    public class ClassesRegistryStorage : IWritableClassesRegistryStorage, IReadOnlyClassesRegistryStorage
    {
        private const string XDeviceIdSigLabel = @"XDeviceIDSig";
        private const string RegPath = "SOFTWARE\\Classes\\";

        private readonly ILogger<ClassesRegistryStorage> _logger;
        private readonly RegistryKey _root = Registry.LocalMachine;

        public ClassesRegistryStorage(ILogger<ClassesRegistryStorage> logger)
        {
            _logger = logger;
        }

        public T Load<T>(string key) =>
            Load<T>(key, RegPath);

        public T Load<T>(string key, string regPath)
        {
            _logger.LogDebug("Trying to get value of " + key);
            try
            {
                // Example: "XOem.Manufacturer" opens SOFTWARE\Classes\XOem and reads the value
                // Manufacturer. "XOem" alone reads the key's default value, because the value name
                // is then null. Anything after a second dot is ignored.
                var keys = key.Split('.');
                if (keys.Length < 1)
                {
                    throw new ArgumentException("Key cannot be empty.", nameof(key));
                }

                var subkey = keys[0];
                var value = keys.Length > 1 ? keys[1] : null;

                // The key is opened read-only, so loading needs no write permission on the
                // local-machine hive.
                using (var registryKey = _root.OpenSubKey(regPath + subkey, false))
                {
                    if (registryKey == null)
                    {
                        _logger.LogDebug("The key {0} is not found, returning default value", key);
                        return default(T);
                    }

                    var ret = registryKey.GetValue(value);

                    // The type test also serves as a null check. A missing value comes back as
                    // null and fails "is T", and a DWORD read through Load<string> also falls back
                    // to default rather than throwing.
                    if (!(ret is T))
                    {
                        _logger.LogDebug("Value type does not match, returning default value");
                        return default(T);
                    }

                    return (T)ret;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Registry load failed for key " + key);
                return default(T);
            }
        }

        public string LoadKeyName(string key, int index)
        {
            _logger.LogDebug("Trying to get value of " + key);
            try
            {
                // The key name is used whole here, with no dot splitting, so it names a subkey
                // directly under SOFTWARE\Classes.
                using (var registryKey = _root.OpenSubKey(RegPath + key, false))
                {
                    if (registryKey == null)
                    {
                        _logger.LogDebug("The key {0} is not found, returning default value", key);
                        return string.Empty;
                    }

                    // An index past the end of the value names throws IndexOutOfRangeException,
                    // which the catch below turns into null. A missing key instead gives
                    // string.Empty, so callers should treat both as "no value".
                    return registryKey.GetValueNames()[index];
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Registry load failed for key " + key);
                return null;
            }
        }

        /// <summary>
        /// Creates new subkey in specified registry path with specified value
        /// </summary>
        /// <param name="keyName">Name of subkey to be created or opened if it already exists</param>
        /// <param name="name">Name of value to be created</param>
        /// <param name="value">Value to store</param>
        /// <param name="valueKind">Type of value to be created</param>
        public void Create(string keyName, string name, object value, RegistryValueKind valueKind)
        {
            try
            {
                // The Classes root is opened writable, or created if absent. CreateSubKey opens an
                // existing subkey instead of failing, so repeated calls overwrite the same value.
                using (var parentKey = _root.OpenSubKey(RegPath, true) ?? _root.CreateSubKey(RegPath))
                {
                    // A null keyName skips writing entirely without any error.
                    if (keyName != null)
                    {
                        var key = parentKey?.CreateSubKey(keyName);
                        key?.SetValue(name, value, valueKind);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in creating sub-key " + keyName);
                // Unlike the loaders, write failures such as missing permission on the
                // local-machine hive reach the caller after logging.
                throw;
            }
        }
    }
}
