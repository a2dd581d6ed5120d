/*
 * Declares registry access where the hive is picked by RegistryRootType, one of three roots, and
 * values are addressed by key name plus an optional sub-key name.
 */
using Microsoft.Win32;

namespace BrabeZa.Utils.Services
{
    public enum RegistryRootType
    {
        CurrentUser,
        ClassesRoot,
        LocalMachine
    }

    public interface IRegistryService
    {
        /// <summary>
        /// The only member without a RegistryRootType; it takes a value name and a default value
        /// instead.
        /// </summary>
        object Load(string keyName, string valueName, object defaultValue);
        object Load(RegistryRootType registryRootType, string keyName, string subKeyName = null);
        void Save(object value, RegistryRootType registryRootType, string keyName, string subKeyName = null, RegistryValueKind registryValueKind = RegistryValueKind.Unknown);
        string Search(string searchFor, RegistryRootType registryRootType, string registryKeyName, string valueName);
        void DeleteValue(RegistryRootType registryRootType, string keyName, string subKeyName, bool throwOnMissingValue = false);
    }
}
