using System;
using System.IO;

namespace BrabeZa.Common.Shared.IO {
    /// <summary>
    /// Maps a <see cref="DiskArea"/> to a folder. Every data area (ports, access tokens, certificates,
    /// parameters, logs, Sentry data...) maps to one data folder, so whatever one part writes under one
    /// area name the other parts read under theirs. The data folder is BRABEZA_DATA_DIR when set, else
    /// a BrabeZa folder in the user's local application data (no administrator rights needed), and
    /// <see cref="DataRoot"/> can point it elsewhere. The program areas map to the program's folder.
    /// </summary>
    public static class DiskAreaPaths {
        public const string DataDirVariable = "BRABEZA_DATA_DIR";

        private static string _dataRoot;

        public static string DataRoot {
            get {
                if (!string.IsNullOrEmpty(_dataRoot)) {
                    return _dataRoot;
                }

                var fromEnvironment = Environment.GetEnvironmentVariable(DataDirVariable);
                if (!string.IsNullOrEmpty(fromEnvironment)) {
                    return fromEnvironment;
                }

                var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(localAppData)) {
                    localAppData = Path.GetTempPath();
                }

                return Path.Combine(localAppData, "BrabeZa");
            }
            set => _dataRoot = value;
        }

        public static string GetRoot(DiskArea area) {
            switch (area) {
                case DiskArea.FullPath:
                    return string.Empty;
                case DiskArea.Program:
                case DiskArea.ProgramFiles:
                case DiskArea.CommonAssemblyLocation:
                    return AppContext.BaseDirectory;
                default:
                    return DataRoot;
            }
        }

        /// <summary>
        /// The parts write folders with backslashes; on other systems they become the system's
        /// separator.
        /// </summary>
        public static string Normalize(string path) {
            if (string.IsNullOrEmpty(path)) {
                return string.Empty;
            }

            return Path.DirectorySeparatorChar == '\\'
                ? path.Replace('/', '\\')
                : path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
