/*
 * Lazily collects installed programs for split tunnelling from the App Paths key under both
 * registry hives. ReadAppPaths yields trimmed .exe paths, and Scan keeps those that exist on disk,
 * names them with GetAppName, removes duplicates and sorts them. The _apps field caches the
 * resulting collection.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3
{
    /// <summary>
    /// The installed applications offered for split tunnelling: every executable registered under
    /// the machine's and the user's "App Paths" keys that exists on disk, named by its file
    /// description (or file name), sorted, without duplicates. Read once, on first use.
    /// </summary>
    public class ScanAppsForSplitTunneling : IScanAppsForSplitTunneling
    {
        private const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

        private ObservableCollection<SplitTunnelingAppDetails> _apps;

        /// <summary>
        /// Scan runs only while _apps is null; every later read returns the same cached collection.
        /// </summary>
        public ObservableCollection<SplitTunnelingAppDetails> Apps => _apps ?? (_apps = Scan());

        private static ObservableCollection<SplitTunnelingAppDetails> Scan()
        {
            var paths = ReadAppPaths(Registry.LocalMachine).Concat(ReadAppPaths(Registry.CurrentUser));

            // The query is lazy, so File.Exists and the version reads run only when the collection
            // constructor enumerates it; Distinct and OrderBy use the info type's own equality and
            // ordering.
            var apps = paths
                .Where(File.Exists)
                .Select(path => new SplitTunnelingApplicationInfo { Name = GetAppName(path), Path = path })
                .Distinct()
                .OrderBy(app => app)
                .Select(app => new SplitTunnelingAppDetails { AppInfo = app });

            return new ObservableCollection<SplitTunnelingAppDetails>(apps);
        }

        private static string[] ReadAppPaths(RegistryKey root)
        {
            // ToArray runs inside the using block because the lazy Select reads appPaths, and it
            // must finish before the key is closed.
            using (var appPaths = root.OpenSubKey(AppPathsKey))
            {
                if (appPaths == null)
                    return new string[0];

                return appPaths.GetSubKeyNames()
                    .Select(name =>
                    {
                        // GetValue(null) reads the key's unnamed default value; a missing subkey
                        // or a non-string value gives null, which is dropped below, and a quoted
                        // "C:\a.exe" becomes C:\a.exe.
                        using (var app = appPaths.OpenSubKey(name))
                            return (app?.GetValue(null) as string)?.Trim('"');
                    })
                    .Where(path => !string.IsNullOrWhiteSpace(path) && path.EndsWith(".exe", System.StringComparison.OrdinalIgnoreCase))
                    .ToArray();
            }
        }

        private static string GetAppName(string path)
        {
            var description = FileVersionInfo.GetVersionInfo(path).FileDescription;
            return string.IsNullOrWhiteSpace(description) ? Path.GetFileNameWithoutExtension(path) : description;
        }
    }
}
