using System;
using System.IO;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Client.Installer.Environments;

namespace BrabeZa.Client.Installer.ActionsFactoryLib
{
    /// <summary>
    /// The installer program lives in a folder of the install folder, so the drivers, tools and
    /// engine are found one folder up; BRABEZA_INSTALL_DIR points elsewhere.
    /// </summary>
    public class CliInstallerEnvironment : InstallerEnvironment
    {
        public const string InstallDirVariable = "BRABEZA_INSTALL_DIR";

        public CliInstallerEnvironment() : base(new DiskLocation(DiskArea.FullPath, GetInstallDir(), string.Empty))
        {
        }

        private static string GetInstallDir()
        {
            var installDir = Environment.GetEnvironmentVariable(InstallDirVariable);
            return Path.GetFullPath(string.IsNullOrEmpty(installDir) ? Path.Combine(AppContext.BaseDirectory, "..") : installDir);
        }
    }
}
