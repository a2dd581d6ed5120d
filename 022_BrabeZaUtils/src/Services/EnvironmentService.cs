/*
 * Wraps System.Environment behind IEnvironmentService so that callers read OS bitness, OS version,
 * special folder paths, expanded environment variables and command-line arguments through an
 * interface. Each member reads the live value on every call and caches nothing.
 */
using System;

namespace BrabeZa.Utils.Services
{
    public class EnvironmentService : IEnvironmentService
    {
        public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;

        public string ProgramFilesFolderPath => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        public string ProgramFilesX86FolderPath => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

        public string CommonAppData =>
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        public Version OSVersion => Environment.OSVersion.Version;

        /// <summary>
        /// Taken from OSVersion, e.g. 10 for version 10.0.19045.0.
        /// </summary>
        public int OSMajorVersion => OSVersion.Major;

        public string GetFolderPath(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }

        public string ExpandEnvironmentVariables(string environmentVariable)
        {
            return Environment.ExpandEnvironmentVariables(environmentVariable);
        }

        public string[] GetCommandLineArgs()
        {
            // The first element is the program's own file name, followed by the arguments.
            return Environment.GetCommandLineArgs();
        }
    }
}
