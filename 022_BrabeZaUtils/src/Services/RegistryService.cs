/*
 * Reads, writes, searches and deletes Windows registry values and keys under a chosen base hive:
 * current user, classes root or local machine. Every operation resolves its hive through GetRoot.
 * The two Load overloads log failures and return null. Save, Search, DeleteSubKey and DeleteValue
 * let registry exceptions reach the caller.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using Common.Logging;

namespace BrabeZa.Utils.Services
{
    public class RegistryService : IRegistryService
    {
        /// <summary>
        /// One logger is shared by all instances; only the two Load overloads write to it.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger<RegistryService>();

        /// <summary>
        /// Reads by full key path including the hive name, via Registry.GetValue. It returns
        /// defaultValue when the key exists but the value does not, and null when the key is
        /// missing or the read throws.
        /// </summary>
        public object Load(string keyName, string valueName, object defaultValue)
        {
            object retVal = null;
            try
            {
                retVal = Registry.GetValue(keyName, valueName, defaultValue);
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Couldn't read registry key : {0} {1}, error is : {2}", keyName, valueName, ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// subKeyName names the value read from keyName; null reads the key's default value.
        /// Returns null when the key is missing or the read fails.
        /// </summary>
        public object Load(RegistryRootType registryRootType, string keyName, string subKeyName = null)
        {
            RegistryKey root = GetRoot(registryRootType);
            try
            {
                using (RegistryKey registryKey = root.OpenSubKey(keyName))
                {
                    // registryKey is null when the key does not exist, and ?. turns that into a
                    // null result.
                    return registryKey?.GetValue(subKeyName);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Couldn't read registry key : " + keyName, ex);
            }

            return null;
        }

        /// <summary>
        /// Opens the key for writing, or creates it and any missing parents, then sets the value.
        /// With RegistryValueKind.Unknown the kind is inferred from the .NET type: an int becomes
        /// DWORD and a string becomes String.
        /// </summary>
        public void Save(object value, RegistryRootType registryRootType, string keyName, string subKeyName = null, RegistryValueKind registryValueKind = RegistryValueKind.Unknown)
        {
            RegistryKey root = GetRoot(registryRootType);
            using (RegistryKey registryKey = root.OpenSubKey(keyName, true) ?? root.CreateSubKey(keyName))
            {
                registryKey.SetValue(subKeyName, value, registryValueKind);
            }
        }

        /// <summary>
        /// Scans the direct subkeys of registryKeyName and returns the first value named valueName
        /// whose lowercased text contains searchFor. Returns an empty string if nothing matches or
        /// the key is missing. searchFor is not lowercased, so "app" finds "My App" but "App" does
        /// not.
        /// </summary>
        public string Search(string searchFor, RegistryRootType registryRootType, string registryKeyName, string valueName)
        {
            string valueSearchFor = string.Empty;
            RegistryKey root = GetRoot(registryRootType);

            RegistryKey rk = root.OpenSubKey(registryKeyName);
            if (rk != null)
            {
                // Subkeys are opened lazily as the loop advances, so none are opened after the
                // first match.
                var keys = from keyName in rk.GetSubKeyNames() select rk.OpenSubKey(keyName);
                foreach (var key in keys)
                {
                    string value = key.GetValue(valueName) as string;
                    if (value != null && value.ToLower().Contains(searchFor))
                    {
                        valueSearchFor = value;
                        break;
                    }
                }
            }
            rk?.Close();

            return valueSearchFor;
        }

        /// <summary>
        /// Deletes subKeyName and all its descendants under keyName. A missing parent key or a
        /// missing subkey is ignored.
        /// </summary>
        public void DeleteSubKey(RegistryRootType registryRootType, string keyName, string subKeyName)
        {
            RegistryKey root = GetRoot(registryRootType);

            using (RegistryKey registryKey = root.OpenSubKey(keyName, true))
            {
                if (registryKey == null)
                {
                    return;
                }

                registryKey.DeleteSubKeyTree(subKeyName, false);
            }
        }

        /// <summary>
        /// Here subKeyName is the name of a value under keyName. A missing key is ignored, and a
        /// missing value throws only when throwOnMissingValue is true.
        /// </summary>
        public void DeleteValue(RegistryRootType registryRootType, string keyName, string subKeyName, bool throwOnMissingValue = false)
        {
            RegistryKey root = GetRoot(registryRootType);

            using (RegistryKey registryKey = root.OpenSubKey(keyName, true))
            {
                if (registryKey == null)
                {
                    return;
                }

                registryKey.DeleteValue(subKeyName, throwOnMissingValue);
            }
        }

        /// <summary>
        /// Maps the enum to a base hive; any value not listed falls back to CurrentUser.
        /// </summary>
        private RegistryKey GetRoot(RegistryRootType type)
        {
            switch (type)
            {
                case RegistryRootType.CurrentUser:
                    return Registry.CurrentUser;
                case RegistryRootType.ClassesRoot:
                    return Registry.ClassesRoot;
                case RegistryRootType.LocalMachine:
                    return Registry.LocalMachine;
                default:
                    return Registry.CurrentUser;
            }
        }
    }
}
