/*
 * Hand-written fakes for the Utils services. They are a dictionary-backed registry that can refuse
 * writes to one root, an environment whose version can change between calls, and a localization
 * service fixed to the invariant culture. Tests build them directly, and they seed or read the
 * registry's Values to see what the code under test stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Localization;
using Microsoft.Win32;

namespace BrabeZa.Utils.Tests
{
    /// <summary>
    /// Registry kept in a dictionary, keyed by root, key and value name.
    /// </summary>
    internal class MemoryRegistry : IRegistryService
    {
        /// <summary>
        /// Rooted members key entries through Key, while the three-argument Load uses
        /// keyName\valueName. Tests also seed entries here directly.
        /// </summary>
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        /// <summary>
        /// When ReadOnlyRoot is null no root matches, so every write succeeds.
        /// </summary>
        public bool FailWritesTo(RegistryRootType root) => root == ReadOnlyRoot;
        public RegistryRootType? ReadOnlyRoot;

        /// <summary>
        /// For example, LocalMachine, SOFTWARE\BrabeZa and UserId_String give
        /// LocalMachine\SOFTWARE\BrabeZa\UserId_String.
        /// </summary>
        public static string Key(RegistryRootType root, string keyName, string valueName) => $"{root}\\{keyName}\\{valueName}";

        /// <summary>
        /// Looks up keyName\valueName with no root part. Entries written by Save carry the root, so
        /// this Load does not find them.
        /// </summary>
        public object Load(string keyName, string valueName, object defaultValue) =>
            Values.TryGetValue(keyName + "\\" + valueName, out var v) ? v : defaultValue;

        public object Load(RegistryRootType registryRootType, string keyName, string subKeyName = null) =>
            Values.TryGetValue(Key(registryRootType, keyName, subKeyName), out var v) ? v : null;

        public void Save(object value, RegistryRootType registryRootType, string keyName, string subKeyName = null, RegistryValueKind registryValueKind = RegistryValueKind.Unknown)
        {
            if (FailWritesTo(registryRootType))
            {
                // Lets tests drive the code's fallback when a root such as LocalMachine cannot be
                // written.
                throw new UnauthorizedAccessException();
            }
            Values[Key(registryRootType, keyName, subKeyName)] = value;
        }

        public string Search(string searchFor, RegistryRootType registryRootType, string registryKeyName, string valueName) => string.Empty;

        /// <summary>
        /// A missing value is ignored whatever throwOnMissingValue says.
        /// </summary>
        public void DeleteValue(RegistryRootType registryRootType, string keyName, string subKeyName, bool throwOnMissingValue = false) =>
            Values.Remove(Key(registryRootType, keyName, subKeyName));
    }

    internal class FixedEnvironment : IEnvironmentService
    {
        /// <summary>
        /// This is a mutable field, and OSVersion and OSMajorVersion read it on every call. A test
        /// can therefore change the version after handing this object out.
        /// </summary>
        public Version Version = new Version(10, 0, 19045, 0);
        public bool Is64BitOperatingSystem => true;
        public string ProgramFilesFolderPath => "/pf";
        public string ProgramFilesX86FolderPath => "/pf86";
        public Version OSVersion => Version;
        public int OSMajorVersion => Version.Major;
        /// <summary>
        /// Returns "/" plus the enum name, for example "/ApplicationData".
        /// </summary>
        public string GetFolderPath(Environment.SpecialFolder folder) => "/" + folder;
        public string[] GetCommandLineArgs() => new[] { "app" };
    }

    internal class InvariantLocalization : ILocalizationService
    {
        public CultureInfo CurrentCulture => CultureInfo.InvariantCulture;
        public CultureInfo CurrentUICulture => CultureInfo.InvariantCulture;
        public CultureInfo GetCultureInfo(string name) => CultureInfo.GetCultureInfo(name);
        /// <summary>
        /// Does nothing, so CurrentCulture stays invariant.
        /// </summary>
        public void SetCurrentCulture(CultureInfo culture) { }
        public void ClearCacheData() { }
    }
}
