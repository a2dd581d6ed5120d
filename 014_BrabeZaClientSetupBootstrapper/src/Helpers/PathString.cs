/*
 * Wraps a path string so that paths can be built with + and passed wherever a string is expected.
 */
using System.IO;

namespace BrabeZa.Client.Setup.Bootstrapper.Helpers
{
    /// <summary>
    /// A path that joins with + the way Path.Combine does.
    /// </summary>
    public class PathString
    {
        private readonly string _path;

        public PathString(string path)
        {
            _path = path;
        }

        public static PathString operator +(PathString left, object right)
        {
            // The right side goes through ToString, so a PathString for C:\a plus 1 gives C:\a\1.
            // A rooted right side replaces the left one, as Path.Combine does.
            return new PathString(Path.Combine(left._path, right.ToString()));
        }

        public static implicit operator PathString(string path) => new PathString(path);

        /// <summary>
        /// A null PathString converts to a null string.
        /// </summary>
        public static implicit operator string(PathString path) => path?._path;

        public override string ToString() => _path;
    }
}
