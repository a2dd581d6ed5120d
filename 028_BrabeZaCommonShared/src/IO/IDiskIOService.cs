using System.Collections.Generic;
using System.IO;

namespace BrabeZa.Common.Shared.IO {
    /// <summary>
    /// File access of the parts, by <see cref="DiskLocation"/> (or by plain path), so that the disk
    /// stays replaceable.
    /// </summary>
    public interface IDiskIOService {
        bool IsFileExists(DiskLocation location);
        bool IsFileExists(string path);
        bool IsDirectoryExists(DiskLocation location);
        bool IsDirectoryExists(string path);
        string ReadAllText(DiskLocation location);
        string ReadAllText(string path);
        void WriteAllText(DiskLocation location, string content);
        void WriteAllBytes(DiskLocation location, byte[] content);
        Stream ReadFile(DiskLocation location);

        /// <summary>
        /// Creates (or truncates) the file and its folder and returns it opened for writing.
        /// </summary>
        Stream CreateFile(DiskLocation location);
        void DeleteFile(DiskLocation location);
        void DeleteFile(string path);
        void DeleteFiles(IEnumerable<DiskLocation> locations);

        /// <summary>
        /// Creates the folder of a file location, or the folder itself for a folder location.
        /// </summary>
        void CreateDirectory(DiskLocation location);
        void DeleteDirectory(DiskLocation location);

        /// <summary>
        /// The files in the folder of the location.
        /// </summary>
        DiskLocation[] GetFileNames(DiskLocation folder);

        /// <summary>
        /// The names of the files in the folder.
        /// </summary>
        string[] GetFileNames(string folder);
        string GetFileName(string path);

        /// <summary>
        /// Those of the given paths whose file no longer exists.
        /// </summary>
        IEnumerable<string> GetDeletedFileNames(IEnumerable<string> paths);
        string GetFileVersion(string path);
    }
}
