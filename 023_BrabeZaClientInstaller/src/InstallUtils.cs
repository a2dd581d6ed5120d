/*
 * Supplies the installer's version strings and, on OS version 6.0 or 6.1 only, checks whether the
 * system pcadm.dll is missing or has a private version part below 18741.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Common.Logging;

namespace BrabeZa.Client.Installer
{
    internal class InstallUtils
    {
        [DllImport("Kernel32.Dll", EntryPoint = "Wow64EnableWow64FsRedirection")]
        public static extern bool EnableWow64FSRedirection(bool enable);

        public static bool IsBeta
        {
            get { return false; }
        }

        public static string ClientVersion
        {
            get
            {
                var versions = BuildVersion.Split('.');
                return versions[0] + "." + versions[1] + "." + versions[2];
            }
        }

        public static string BuildVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public static bool IsPreSigningHotfix()
        {
            var version = Environment.OSVersion.Version;
            if (version.Major == 6 && version.Minor < 2)
            {
                Log.Info("Windows 7 detected");
                var sysDir = Environment.SystemDirectory;
                
                // Turns off WOW64 redirection so a 32-bit process searches the real system
                // directory, not the redirected one; both return paths below turn it back on.
                EnableWow64FSRedirection(false);
                Log.Info("Looking for " + Path.Combine(sysDir, "pcadm.dll"));
                var files = Directory.GetFiles(sysDir, "pcadm.dll");
                if (files.Length != 0)
                {
                    int Version = FileVersionInfo.GetVersionInfo(files.First()).ProductPrivatePart;
                    Log.Info(string.Format("Found pcadm.dll with version {0}", Version));
                    EnableWow64FSRedirection(true);
                    // Only the private part of the product version is compared, so 18740 gives
                    // true and 18741 gives false.
                    return Version < 18741;
                }

                Log.Info("Could not find pcadm.dll");
                EnableWow64FSRedirection(true);
                // A missing file counts the same as an old one.
                return true;
            }

            return false;
        }

        private static readonly ILog Log = LogManager.GetLogger<InstallUtils>();
    }
}
