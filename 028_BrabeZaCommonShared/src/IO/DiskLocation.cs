using System.IO;

namespace BrabeZa.Common.Shared.IO {
    /// <summary>
    /// A file or folder inside a <see cref="DiskArea"/>: the area, a folder below it and a file name.
    /// ToString gives the full path.
    /// </summary>
    public class DiskLocation {
        public DiskLocation(DiskArea area) : this(area, string.Empty, string.Empty) {
        }

        /// <summary>
        /// The path below the area; its last part is the file name.
        /// </summary>
        public DiskLocation(DiskArea area, string path) {
            var normalized = DiskAreaPaths.Normalize(path).TrimEnd(Path.DirectorySeparatorChar);
            Area = area;
            Folder = NormalizeFolder(area, Path.GetDirectoryName(normalized));
            FileName = Path.GetFileName(normalized);
        }

        public DiskLocation(DiskArea area, string folder, string fileName) {
            Area = area;
            Folder = NormalizeFolder(area, folder);
            FileName = fileName ?? string.Empty;
        }

        /// <summary>
        /// A folder is relative to its area, except under FullPath, where it stays as given.
        /// </summary>
        private static string NormalizeFolder(DiskArea area, string folder) {
            var normalized = DiskAreaPaths.Normalize(folder);
            if (area == DiskArea.FullPath) {
                return normalized.Length > 1 ? normalized.TrimEnd(Path.DirectorySeparatorChar) : normalized;
            }

            return normalized.Trim(Path.DirectorySeparatorChar);
        }

        public DiskArea Area { get; }

        /// <summary>
        /// The folder below the area.
        /// </summary>
        public string Folder { get; }

        public string FileName { get; }

        /// <summary>
        /// Full path of the folder that holds this location.
        /// </summary>
        public string Directory => JoinPath(DiskAreaPaths.GetRoot(Area), Folder);

        /// <summary>
        /// The full path; under FullPath a relative path is taken from the current folder, as file APIs take it.
        /// </summary>
        public string FullPath {
            get {
                var path = JoinPath(Directory, FileName);
                return Area == DiskArea.FullPath && path.Length > 0 ? Path.GetFullPath(path) : path;
            }
        }

        /// <summary>
        /// A location below this one (its folder and file name taken as a folder path).
        /// </summary>
        public DiskLocation Combine(string folder, string fileName) {
            var basePath = JoinPath(Folder, FileName);
            return new DiskLocation(Area, JoinPath(basePath, DiskAreaPaths.Normalize(folder).Trim(Path.DirectorySeparatorChar)), fileName);
        }

        /// <summary>
        /// The file of that name in this location's folder.
        /// </summary>
        public DiskLocation CombineFileName(string fileName) {
            return new DiskLocation(Area, Folder, fileName);
        }

        public override string ToString() {
            return FullPath;
        }

        private static string JoinPath(string first, string second) {
            if (string.IsNullOrEmpty(first)) {
                return second ?? string.Empty;
            }

            return string.IsNullOrEmpty(second) ? first : Path.Combine(first, second);
        }
    }

    /// <summary>
    /// A file: area, folder and file name.
    /// </summary>
    public class DiskFile : DiskLocation {
        public DiskFile(DiskArea area, string folder, string fileName) : base(area, folder, fileName) {
        }
    }

    /// <summary>
    /// A folder: area and folder, no file name. Its full path is the folder itself.
    /// </summary>
    public class DiskFolder : DiskLocation {
        public DiskFolder(DiskArea area, string folder) : base(area, folder, string.Empty) {
        }

        public DiskFile CombineFile(string fileName) {
            return new DiskFile(Area, Folder, fileName);
        }
    }
}
