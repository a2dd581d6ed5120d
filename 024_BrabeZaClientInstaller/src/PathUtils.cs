/*
 * Reports an installed layout unless some folder in the executable's base path is named exactly
 * xv_win_v4.
 */
using System;
using System.IO;
using System.Linq;

namespace BrabeZa.Client.Installer
{
    internal static class PathUtils
    {
        public static bool IsInstalled
        {
            get
            {
                return AppDomain.CurrentDomain.BaseDirectory.Split(Path.DirectorySeparatorChar).All(pathComponent => pathComponent != "xv_win_v4");
            }
        }
    }
}
