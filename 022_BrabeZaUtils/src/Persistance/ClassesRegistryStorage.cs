/*
 * Reads one value from HKLM\SOFTWARE\Classes using a dotted key: the first part names the subkey
 * and the second part names the value. The value is returned only if it already has type T. A
 * missing subkey, a value of another type, or any exception (which is logged) gives default(T).
 */
using System;
using Common.Logging;
using Microsoft.Win32;

namespace BrabeZa.Utils.Persistance
{
    public class ClassesRegistryStorage : IReadOnlyTypedStorage
    {
        private static readonly ILog Log = LogManager.GetLogger<ClassesRegistryStorage>();
        private const string RegPath = @"SOFTWARE\Classes\";

        public T Load<T>(string key)
        {
            Log.Debug($"Trying to get value of {key}");
            try
            {
                // Only the first two parts are used, so "foo.bar.baz" opens subkey foo and reads
                // value bar, and baz is ignored. A null key throws here and ends in the catch
                // below.
                string[] keyParts = key.Split('.');
                if (keyParts.Length < 1)
                {
                    throw new ArgumentException("Key cannot be empty.", nameof(key));
                }

                string regKey = keyParts[0]; // Folder
                string regValueName = keyParts.Length > 1 ? keyParts[1] : null; // e.g. "@" is null

                using (var rk = Registry.LocalMachine.OpenSubKey(RegPath + regKey, false))
                {
                    if (rk == null)
                    {
                        Log.Debug(h => h("The key {0} is not found, returning default value", key));
                        return default;
                    }

                    // With a null name, GetValue reads the key's unnamed value, so a key of just
                    // "foo" reads the unnamed value of subkey foo.
                    var value = rk.GetValue(regValueName);

                    // No conversion is tried. A DWORD comes back as int, so Load<long> on it gives
                    // default. A value that does not exist comes back as null and also gives
                    // default.
                    if (value is T)
                    {
                        return (T)value;
                    }
                    Log.Debug("Value type does not match, returning default value");
                    return default;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Registry load failed for key " + key, ex);
                return default;
            }
        }
    }
}
