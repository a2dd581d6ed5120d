/*
 * Keeps ITypedStorage values in the current user's registry as JSON strings. Every method derives
 * the value name from key and T through GetValueName, so Load, Save and Delete reach the same
 * value only when called with the same T. Load and Delete log and swallow failures; Save lets them
 * reach the caller.
 */
using System;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using Microsoft.Win32;

namespace BrabeZa.Utils.Persistance
{
    /// <summary>
    /// Side storage of the client under HKCU\Software\BrabeZa: each value is JSON text, named
    /// "&lt;key&gt;_&lt;type name&gt;", e.g. "UserId_String". A missing value or a read error gives
    /// default.
    /// </summary>
    public class RegistryStorage : ITypedStorage
    {
        private static readonly ILog Log = LogManager.GetLogger<RegistryStorage>();
        private const string RegPath = @"Software\BrabeZa";

        public T Load<T>(string key)
        {
            var valueName = GetValueName<T>(key);
            string value = null;
            try
            {
                // Opened read-only; when the key doesn't exist rk is null, value stays null and
                // default is returned.
                using (var rk = Registry.CurrentUser.OpenSubKey(RegPath, false))
                {
                    value = (string)rk?.GetValue(valueName);
                    Log.Debug(h => h("Load: {0} = {1}", valueName, value));
                    // An empty string counts as missing; a parse that throws lands in the catch
                    // and gives default too.
                    return string.IsNullOrEmpty(value) ? default : value.FromJson<T>();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Registry load failed for key " + valueName + " value " + value, ex);
                return default;
            }
        }

        /// <summary>
        /// Saving null deletes the value.
        /// </summary>
        public void Save<T>(string key, T obj)
        {
            var valueName = GetValueName<T>(key);
            using (var rk = Registry.CurrentUser.OpenSubKey(RegPath, true) ?? Registry.CurrentUser.CreateSubKey(RegPath))
            {
                Log.Debug(h => h("Save: {0} = {1}", valueName, obj?.ToJson()));
                if (obj != null)
                {
                    rk.SetValue(valueName, obj.ToJson(), RegistryValueKind.String);
                }
                else
                {
                    // false: no error when the value is absent.
                    rk.DeleteValue(valueName, false);
                }
            }
        }

        public void Delete<T>(string key)
        {
            var valueName = GetValueName<T>(key);
            try
            {
                using (var rk = Registry.CurrentUser.OpenSubKey(RegPath, true))
                {
                    rk?.DeleteValue(valueName, false);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Registry delete failed for key " + valueName, ex);
            }
        }

        /// <summary>
        /// Key "Count" with T int gives "Count_Int32"; typeof(T).Name drops generic arguments, so
        /// List&lt;int&gt; and List&lt;string&gt; both give "Count_List`1".
        /// </summary>
        private static string GetValueName<T>(string key) => key + "_" + typeof(T).Name;
    }
}
