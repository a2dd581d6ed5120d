/*
 * Installs, updates and removes a TAP network driver by launching a bundled tapinstall.exe with
 * fixed paths, and checks the driver's presence and version through WMI's Win32_SystemDriver
 * class. DriverRequiresUpdate treats any mismatch between the installed and bundled file versions,
 * older or newer, as needing an update.
 */
using System.Diagnostics;
using System.Linq;
using System.Management;

namespace BrabeZa.Utils.Installers
{
    public class TAPInstaller
    {
        private const string TapinstallPath = @"C:\Program Files (x86)\BrabeZa\tap\tapinstall\amd64\tapinstall.exe";
        private const string InfPath = @"C:\Program Files (x86)\BrabeZa\tap\driver\amd64\OemVista.inf";
        private const string DeviceName = "tapbrabeza";

        public bool IsInstalled()
        {
            return GetDriver() != null;
        }

        /// <summary>
        /// Call only when IsInstalled is true, because GetInstalledDriverVersion indexes the WMI
        /// result without a null check.
        /// </summary>
        public bool DriverRequiresUpdate()
        {
            string bundleTapDriver = @"C:\Program Files (x86)\BrabeZa\tap\driver\amd64\tapbrabeza.sys";

            string installedTapDriver = GetInstalledDriverVersion();
            string availableTapDriver = FileVersionInfo.GetVersionInfo(bundleTapDriver).FileVersion;

            return installedTapDriver != availableTapDriver;
        }

        public void Remove()
        {
            CallTapInstall(string.Format("remove {0}", DeviceName));
        }

        public void Install()
        {
            CallTapInstall(string.Format("install \"{0}\" {1}", InfPath, DeviceName));
        }

        public void Update()
        {
            CallTapInstall(string.Format("update \"{0}\" {1}", InfPath, DeviceName));
        }

        private static void CallTapInstall(string args)
        {
            // Output is redirected and no window is created, so tapinstall runs silently.
            ProcessStartInfo psi = new ProcessStartInfo
                                       {
                                           FileName = TapinstallPath,
                                           Arguments = args,
                                           RedirectStandardOutput = true,
                                           RedirectStandardError = true,
                                           UseShellExecute = false,
                                           CreateNoWindow = true
                                       };

            Process proc = new Process {StartInfo = psi, EnableRaisingEvents = true};
            // Returns as soon as the process starts, so Install, Update and Remove return before
            // tapinstall finishes, and its exit code is not checked.
            proc.Start();
        }

        private ManagementBaseObject GetDriver()
        {
            // Matches the driver's service name exactly, and FirstOrDefault yields null when
            // nothing matches.
            var query = new SelectQuery("Win32_SystemDriver") {Condition = string.Format("Name = '{0}'", DeviceName)};

            var searcher = new ManagementObjectSearcher(query);
            return searcher.Get().Cast<ManagementBaseObject>().FirstOrDefault();
        }

        private string GetInstalledDriverVersion()
        {
            // PathName is the driver file path that WMI reports.
            return FileVersionInfo.GetVersionInfo(GetDriver()["PathName"] as string).FileVersion;
        }
    }
}
