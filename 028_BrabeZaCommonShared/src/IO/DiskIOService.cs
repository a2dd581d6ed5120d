/*
 * Carries out IDiskIOService on the real file system. Paths given as strings have their separators
 * normalized first, while DiskLocation paths are used as their ToString gives them. Writes create
 * the missing folder first. FolderOf decides which folder a location stands for: the location
 * itself for a folder, and the holding folder for a file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrabeZa.Common.Shared.IO {
    public class DiskIOService : IDiskIOService {
        private readonly ILogger<DiskIOService> _logger;

        public DiskIOService() : this(null) {
        }

        public DiskIOService(ILogger<DiskIOService> logger) {
            // A missing logger becomes the no-op logger, so DeleteFile can log without a null
            // check.
            _logger = logger ?? NullLogger<DiskIOService>.Instance;
        }

        public bool IsFileExists(DiskLocation location) => IsFileExists(location.ToString());

        public bool IsFileExists(string path) => File.Exists(Normalize(path));

        /// <summary>
        /// For a file location this checks the folder that holds the file, not the file.
        /// </summary>
        public bool IsDirectoryExists(DiskLocation location) => Directory.Exists(FolderOf(location));

        public bool IsDirectoryExists(string path) => Directory.Exists(Normalize(path));

        public string ReadAllText(DiskLocation location) => ReadAllText(location.ToString());

        public string ReadAllText(string path) => File.ReadAllText(Normalize(path));

        public void WriteAllText(DiskLocation location, string content) {
            // File.WriteAllText fails when the folder is missing, so the folder is created first.
            CreateDirectory(location);
            File.WriteAllText(location.ToString(), content);
        }

        public void WriteAllBytes(DiskLocation location, byte[] content) {
            CreateDirectory(location);
            File.WriteAllBytes(location.ToString(), content);
        }

        public Stream ReadFile(DiskLocation location) {
            // Other processes may keep writing to the file, or delete it, while this stream reads
            // it.
            return new FileStream(location.ToString(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        public Stream CreateFile(DiskLocation location) {
            CreateDirectory(location);
            // FileMode.Create truncates an existing file; others may read it meanwhile but not
            // write it.
            return new FileStream(location.ToString(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
        }

        public void DeleteFile(DiskLocation location) => DeleteFile(location.ToString());

        public void DeleteFile(string path) {
            path = Normalize(path);
            // The check makes the debug line appear only when a file was really deleted.
            if (File.Exists(path)) {
                File.Delete(path);
                _logger.LogDebug("Deleted {File}", path);
            }
        }

        public void DeleteFiles(IEnumerable<DiskLocation> locations) {
            foreach (var location in locations) {
                DeleteFile(location);
            }
        }

        public void CreateDirectory(DiskLocation location) {
            var folder = FolderOf(location);
            // A FullPath location with no folder gives an empty string, which
            // Directory.CreateDirectory would reject, so that case is skipped.
            if (!string.IsNullOrEmpty(folder)) {
                Directory.CreateDirectory(folder);
            }
        }

        public void DeleteDirectory(DiskLocation location) {
            var folder = FolderOf(location);
            if (Directory.Exists(folder)) {
                // Deletes recursively, and for a file location it removes the file's whole folder.
                Directory.Delete(folder, true);
            }
        }

        public DiskLocation[] GetFileNames(DiskLocation folder) {
            var path = FolderOf(folder);
            if (!Directory.Exists(path)) {
                return new DiskLocation[0];
            }

            // Lists only files directly in the folder, each rebuilt with the same area and folder.
            return Directory.GetFiles(path)
                .Select(file => (DiskLocation)new DiskFile(folder.Area, folder.Folder, Path.GetFileName(file)))
                .ToArray();
        }

        public string[] GetFileNames(string folder) {
            folder = Normalize(folder);
            if (!Directory.Exists(folder)) {
                return new string[0];
            }

            return Directory.GetFiles(folder).Select(Path.GetFileName).ToArray();
        }

        public string GetFileName(string path) => Path.GetFileName(Normalize(path));

        public IEnumerable<string> GetDeletedFileNames(IEnumerable<string> paths) {
            // ToList takes the snapshot now rather than testing the files again on each
            // enumeration.
            return paths.Where(path => !File.Exists(Normalize(path))).ToList();
        }

        public string GetFileVersion(string path) {
            path = Normalize(path);
            // Gives null for a missing file, and FileVersion can also be null for a file without
            // version information.
            return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).FileVersion : null;
        }

        private static string FolderOf(DiskLocation location) {
            // DiskFile(PrivateData, "AccessTokens", "X") gives DataRoot\AccessTokens, and
            // DiskFolder(PrivateData, "AccessTokens") gives that same path as its own.
            return location is DiskFolder || string.IsNullOrEmpty(location.FileName)
                ? location.ToString()
                : location.Directory;
        }

        private static string Normalize(string path) => DiskAreaPaths.Normalize(path);
    }
}
