/*
 * Stores JSON-serialized values in the registry, by default under
 * HKEY_CURRENT_USER\Software\BrabeZa\. FromLocalMachine, FromPath and AppendKeyType change this
 * instance's root, path and naming rule in place and return the same object. Those settings
 * therefore persist for every later call made through the instance, including calls from other
 * holders of it. Load and Delete swallow errors, returning a default or doing nothing; Save lets
 * exceptions reach the caller.
 */
using System;
using BrabeZa.Common.Management;
using BrabeZa.Common.Shared.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace BrabeZa.Common.Persistence
{
    public class UserRegistryStorage : IUserRegistryStorage
    {
        private readonly ILogger<UserRegistryStorage> _logger;

        private string _regPath = @"Software\BrabeZa\";
        private RegistryKey _registryRoot = Registry.CurrentUser;
        /// <summary>
        /// When true, value names get the stored type's short name appended, so Load and Save must
        /// use the same T to meet. For example, Save&lt;string&gt;("x", ...) writes x_String, which
        /// Load&lt;int&gt;("x") never reads.
        /// </summary>
        private bool _appendKeyType = true;

        public UserRegistryStorage(ILogger<UserRegistryStorage> logger)
        {
            _logger = logger;
        }

        public T Load<T>(string key)
        {
            var valueName = GetRegValueName<T>(key);
            string value = null;
            try
            {
                _logger.LogInformation("Trying to get value of " + valueName);
                using (var registryKey = _registryRoot.OpenSubKey(_regPath, false))
                {
                    _logger.LogDebug("Load: loading {0}", valueName);
                    // A missing key gives a null registryKey and so a null value. A non-string
                    // registry value makes the cast throw, and the catch returns default.
                    value = (string)registryKey?.GetValue(valueName);
                    _logger.LogInformation("Value is " + (string.IsNullOrEmpty(value) ? "null" : value));
                    // Empty and missing values both map to default(T). Anything else goes through
                    // FromJson, and a parse failure also ends in the catch.
                    return string.IsNullOrEmpty(value) ? default(T) : value.FromJson<T>();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Registry load failed for key {0} value {1}", valueName, string.IsNullOrEmpty(value) ? "null" : value);
                return default(T);
            }
        }

        public string LoadKeyName(string key, int index)
        {
            _logger.LogDebug("Trying to get value of key" + key);
            try
            {
                using (var registryKey = _registryRoot.OpenSubKey(_regPath + key, false))
                {
                    if (registryKey == null)
                    {
                        _logger.LogDebug("The key {0} is not found, returning default value", key);
                        return string.Empty;
                    }

                    // Unlike ClassesRegistryStorage, both a missing key and an out-of-range index
                    // come back as string.Empty here, never null.
                    return registryKey.GetValueNames()[index];
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Registry load failed for key " + key);
                return string.Empty;
            }
        }

        public void Save<T>(string key, T obj)
        {
            var valueName = GetRegValueName<T>(key);

            var k = _registryRoot;
            // The key is created when absent, so the first Save on a fresh profile works. There is
            // no try/catch here, so access errors propagate.
            using (var registryKey = k.OpenSubKey(_regPath, true) ?? k.CreateSubKey(_regPath))
            {
                _logger.LogDebug("Save: saving {0} {1}", obj?.ToJson(), valueName);
                // Saving null deletes the value instead of writing one, tolerating a missing
                // value, so a later Load returns default.
                if (obj != null)
                {
                    registryKey?.SetValue(valueName, obj.ToJson(), RegistryValueKind.String);
                }
                else
                {
                    registryKey?.DeleteValue(valueName, false);
                }
            }
        }

        public void Delete<T>(string key)
        {
            var valueName = GetRegValueName<T>(key);
            try
            {
                _logger.LogInformation("Trying to delete " + valueName);
                // Delete opens the key without creating it, so a missing key or value is simply
                // ignored.
                using (var registryKey = _registryRoot.OpenSubKey(_regPath, true))
                {
                    _logger.LogDebug("Delete: deleting {0}", valueName);
                    registryKey?.DeleteValue(valueName, false);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Registry delete failed for key: {0}", valueName);
            }
        }

        /// <summary>
        /// Specify use machine-wide registry vs user-wide registry
        /// </summary>
        public IUserRegistryStorage FromLocalMachine()
        {
            this._registryRoot = Registry.LocalMachine;
            return this;
        }

        /// <summary>
        /// Set a sub-path
        /// </summary>
        public IUserRegistryStorage FromPath(string path)
        {
            // The path is used as given, and LoadKeyName appends key names directly to it. It
            // therefore needs a trailing backslash, as the default path has.
            this._regPath = path;
            return this;
        }

        /// <summary>
        /// Set true to append keyType to the name when saving. For example setting to true and saving string "str" with name "test"
        /// will result into "test_String".
        /// </summary>
        /// <param name="appendKeyType"></param>
        /// <returns></returns>
        public IUserRegistryStorage AppendKeyType(bool appendKeyType)
        {
            this._appendKeyType = appendKeyType;
            return this;
        }

        /// <summary>
        /// typeof(T).Name is the unqualified name, such as String or Int32. For generic types it
        /// includes the arity suffix, as in List`1.
        /// </summary>
        private string GetRegValueName<T>(string key) => _appendKeyType ? key + "_" + typeof(T).Name : key;
    }
}
