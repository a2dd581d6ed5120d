/*
 * Answers installer-wide questions: the client version strings, read from the running assembly's
 * version, and whether an older Windows system lacks a newer pcadm.dll. IsPreSigningHotfix checks
 * the OS version first. It only searches the file system when the major version is 6 and the minor
 * is below 2, and it turns WOW64 file system redirection off around that search. Nothing here
 * keeps state between calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Common.Logging;
using Version = System.Version;

namespace BrabeZa.Client.Installer
{
    internal class InstallUtils
    {
        [DllImport("Kernel32.Dll", EntryPoint = "Wow64EnableWow64FsRedirection")]
        public static extern bool EnableWow64FSRedirection(bool enable);

        private static readonly ILog Log = LogManager.GetLogger<InstallUtils>();

        public static bool IsBeta
        {
            get { return false; } 
        }

        public static string ClientVersion
        {
            get
            {
                var split = BuildVersion.Split('.');
                return string.Format("{0}.{1}.{2}", split[0], split[1], split[2]);
            }
        }

        public static string BuildVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public static bool IsPreSigningHotfix()
        {
            // https://docs.microsoft.com/en-us/windows/desktop/SysInfo/operating-system-version
            // Hude windows version win7 = 6.1, win8 = 6.2, win10 = 10.0
            Version osVersion = Environment.OSVersion.Version;
            if (osVersion.Major == 6 && osVersion.Minor < 2)
            {
                Log.Info("Windows 7 detected");
                var systemDir = Environment.SystemDirectory;
                // Turned off so a 32-bit process on a 64-bit system looks in the real system
                // folder rather than the redirected 32-bit one; both return paths below turn it
                // back on.
                EnableWow64FSRedirection(false);
                Log.Info(string.Format("Looking for {0}", Path.Combine(systemDir, "pcadm.dll")));
                var files = Directory.GetFiles(systemDir, "pcadm.dll");
                if (files.Length > 0)
                {
                    var productVersion = FileVersionInfo.GetVersionInfo(files.First()).ProductPrivatePart;
                    Log.Info(string.Format("Found pcadm.dll with version {0}", productVersion));
                    EnableWow64FSRedirection(true);
                    // True when the file's private version part is below 18741; a missing file
                    // also gives true.
                    return productVersion < 18741;
                }
                else
                {
                    Log.Info("Could not find pcadm.dll");
                    EnableWow64FSRedirection(true);
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
