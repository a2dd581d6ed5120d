/*
 * Every key is a value name under the same HKLM subkey, which is opened without write access. The
 * value's text is logged at debug level before it is handed to FromJson<T>.
 */
using System;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using Microsoft.Win32;

namespace BrabeZa.Utils.Persistance
{
    /// <summary>
    /// Reads HKLM\Software\BrabeZa values as JSON strings and deserializes them to T. A missing
    /// key, an empty value or any error gives default.
    /// </summary>
    public class MachineRegistryStorage : IReadOnlyTypedStorage
    {
        private static readonly ILog Log = LogManager.GetLogger<MachineRegistryStorage>();
        private const string RegPath = @"Software\BrabeZa";

        public T Load<T>(string key)
        {
            Log.Debug($"Trying to get value of {key}");
            // Declared outside the try so the error log can include the raw text when parsing
            // fails. It is still null if the failure came earlier.
            string value = null;
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(RegPath, false))
                {
                    if (rk == null)
                    {
                        Log.Debug(h => h("The key {0} is not found, returning default value", key));
                        return default;
                    }

                    // A value stored as a non-string type, such as a DWORD, makes this cast throw
                    // InvalidCastException, which the catch turns into default.
                    value = (string)rk.GetValue(key);
                    Log.Debug($"Value is {value}");
                    // Both null (value absent) and "" give default without calling FromJson.
                    return string.IsNullOrEmpty(value) ? default : value.FromJson<T>();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Registry load failed for key " + key + " value " + value, ex);
                return default;
            }
        }
    }
}
