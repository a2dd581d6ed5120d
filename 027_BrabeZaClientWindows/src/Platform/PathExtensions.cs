using System;
using System.IO;

namespace BrabeZa.Client.Windows.Platform
{
    public static class PathExtensions
    {
        /// <summary>
        /// A 32-bit process on 64-bit Windows sees SysWOW64 in place of System32; the "Sysnative"
        /// alias reaches the real System32. Paths outside System32, and all paths in a process
        /// that is not redirected, come back unchanged.
        /// </summary>
        public static string GetSystem32FolderAlias(this string path)
        {
            if (Environment.Is64BitProcess || !Environment.Is64BitOperatingSystem)
                return path;

            var system32 = Environment.GetFolderPath(Environment.SpecialFolder.System);
            if (!path.StartsWith(system32, StringComparison.OrdinalIgnoreCase))
                return path;

            var sysnative = Path.Combine(Path.GetDirectoryName(system32), "Sysnative");
            return sysnative + path.Substring(system32.Length);
        }
    }
}
