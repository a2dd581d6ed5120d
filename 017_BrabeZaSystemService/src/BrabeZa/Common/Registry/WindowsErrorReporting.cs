/*
 * Registers and removes Windows Error Reporting LocalDumps subkeys under HKLM so that crashes of
 * the three service executables write dump files to per-service folders under the common
 * application data directory. Adding first opens or creates the LocalDumps key, then writes one
 * executable-named subkey per service type; removing deletes each subkey by its full path from the
 * HKLM root. Each per-service step catches its own exceptions and reports false, and the public
 * methods return true only when all three steps succeed. GetServiceName supplies the name used in
 * both the subkey and the dump folder.
 */
using System;
using Microsoft.Win32;

namespace BrabeZa.Common.Registry
{
    public class WindowsErrorReporting : IWindowsErrorReporting
    {
        private const string DumpKeyString = @"Software\Microsoft\Windows\Windows Error Reporting\LocalDumps";
        private const string ExecutableTemplate = @"BrabeZa.{0}.exe";

        /// <summary>
        /// Returns false before touching any service key when LocalDumps cannot be opened or
        /// created, since GetDumpsKey turns any exception into null.
        /// </summary>
        public bool AddErrorReportingKeys()
        {
            RegistryKey dumpsKey = GetDumpsKey();
            if (dumpsKey is null)
            {
                return false;
            }

            // The three calls are separate statements combined afterwards, so one failure does not
            // skip the remaining services.
            bool lcRes = CreateServiceKey(ServiceType.APP_SERVICE, dumpsKey);
            bool rhRes = CreateServiceKey(ServiceType.SYSTEM_SERVICE, dumpsKey);
            bool vpnRes = CreateServiceKey(ServiceType.VPN_SERVICE, dumpsKey);
            return lcRes && rhRes && vpnRes;
        }

        public bool RemoveErrorReportingKeys()
        {
            // DeleteSubKey throws when a key is absent, so running this when nothing was added
            // returns false, though every deletion is still attempted.
            bool lcRes = RemoveServiceKey(ServiceType.APP_SERVICE);
            bool rhRes = RemoveServiceKey(ServiceType.SYSTEM_SERVICE);
            bool vpnRes = RemoveServiceKey(ServiceType.VPN_SERVICE);
            return lcRes && rhRes && vpnRes;
        }

        /// <summary>
        /// Picks the registry view from the OS bitness rather than the process bitness, so the key
        /// lands in the same view whichever build runs this; CreateSubKey opens the key writable if
        /// it already exists.
        /// </summary>
        private static RegistryKey GetDumpsKey()
        {
            try
            {
                var view =  Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
                return key.CreateSubKey(DumpKeyString);
            }
            catch
            {
                return null;
            }
        }

        private static bool CreateServiceKey(ServiceType serviceType, RegistryKey dumpsKey)
        {
            try
            {
                // For SYSTEM_SERVICE the folder ends in "SystemServiceDumps" and the subkey is
                // "BrabeZa.SystemService.exe".
                string dumpFolder = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "BrabeZa", "Sentry", GetServiceName(serviceType) + "Dumps");

                // Key names must match the executable file name, e.g. "BrabeZa.VpnService.exe" for
                // VPN_SERVICE.
                var executableName = string.Format(ExecutableTemplate, GetServiceName(serviceType));

                RegistryKey subKey = dumpsKey.CreateSubKey(executableName);
                subKey.SetValue("DumpFolder", dumpFolder, RegistryValueKind.ExpandString);
                // An int value is stored as a DWORD.
                subKey.SetValue("DumpType", 1);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool RemoveServiceKey(ServiceType serviceType)
        {
            try
            {
                var view =  Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
                // The template's {0} is the only placeholder, so formatting the joined path yields
                // e.g. "...\LocalDumps\BrabeZa.AppService.exe".
                var executableName = string.Format(DumpKeyString + "\\" + ExecutableTemplate, GetServiceName(serviceType));
                // The path is relative to the HKLM root, not to LocalDumps; a missing key or one
                // with subkeys throws and is reported as false.
                key.DeleteSubKey(executableName);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Called inside the callers' try blocks, so an enum value outside the three named ones
        /// becomes a false result rather than an escaping exception.
        /// </summary>
        private static string GetServiceName(ServiceType serviceType)
        {
            return serviceType switch
            {
                ServiceType.VPN_SERVICE => "VpnService",
                ServiceType.SYSTEM_SERVICE => "SystemService",
                ServiceType.APP_SERVICE => "AppService",
                _ => throw new ArgumentException("Unknown service type")
            };
        }

        public enum ServiceType
        {
            APP_SERVICE = 0,
            SYSTEM_SERVICE = 1,
            VPN_SERVICE = 2,
        }
    }
}
