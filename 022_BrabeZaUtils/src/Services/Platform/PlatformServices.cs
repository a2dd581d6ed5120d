/*
 * Answers questions about the Windows machine, mostly by reading registry values through an
 * injected registry service and checking files through an injected disk service. It reports the OS
 * generation, release and build numbers, and locates Edge, Internet Explorer, the default browser
 * or mail handler, and installed apps' uninstall entries. It also reboots the machine and runs the
 * app's repair command through the process service. The uninstall searches, the default-app lookup
 * and RepairApp catch and log their exceptions. OSVersion throws below 6.1, and so do the members
 * that read it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services.Processes;

namespace BrabeZa.Utils.Services.Platform
{
    public class PlatformServices : IPlatformServices
    {
        private static readonly ILog Log = LogManager.GetLogger<PlatformServices>();

        private readonly IRegistryService _registryService;
        private readonly IEnvironmentService _environmentService;
        private readonly IDiskIOService _diskIOService;
        private readonly IProcessService _processService;

        /// <summary>
        /// Dependencies are not null-checked; a null one shows up only as a NullReferenceException
        /// when a member first uses it.
        /// </summary>
        public PlatformServices(IRegistryService registryService, IEnvironmentService environmentService, IDiskIOService diskIOService, IProcessService processService)
        {
            _registryService = registryService;
            _environmentService = environmentService;
            _diskIOService = diskIOService;
            _processService = processService;
        }

        /// <summary>
        /// Version(10, 0) leaves build and revision undefined, and undefined parts compare lower
        /// than any defined number, so 10.0.19045 counts as at least 10.0 and maps to Win10. Checks
        /// run from newest down, so 6.3 stops at the Win81 test. A version such as 6.0.6002 falls
        /// through every test and throws NotSupportedException.
        /// </summary>
        public OSVersion OSVersion
        {
            get
            {
                var osVersion = _environmentService.OSVersion;
                if (osVersion >= new Version(10, 0))
                {
                    return OSVersion.Win10;
                }
                if (osVersion >= new Version(6, 3))
                {
                    return OSVersion.Win81;
                }
                if (osVersion >= new Version(6, 2))
                {
                    return OSVersion.Win8;
                }
                if (osVersion >= new Version(6, 1))
                {
                    return OSVersion.Win7;
                }
                throw new NotSupportedException(string.Format("Windows version {0} is not supported", osVersion));
            }
        }

        public void RebootMachine()
        {
            // shutdown.exe -r -t 0 asks Windows to restart with no delay.
            _processService.StartProcess("shutdown.exe", "-r -t 0", false);
        }

        public bool IsWindows10HigherBuildThen1809()
        {
            // ReleaseId is read as text. "1903" parses to 1903 and gives true, while a value that
            // does not parse as an int leaves 0 and gives false.
            var releaseId = _registryService.Load("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ReleaseId", "").ToString();

            int releaseIdInt = 0;
            int.TryParse(releaseId, out releaseIdInt);
            Log.InfoFormat("Windows 10 release Id {0} and return value {1} ", releaseId, releaseIdInt >= 1809);
            return releaseIdInt >= 1809;
        }

        /// <summary>
        /// The test is inclusive: with ReleaseId "1809", IsWindowsHigherThan(1809) is true. The
        /// argument is compared with the release id, not with a major version number.
        /// </summary>
        public bool IsWindowsHigherThan(int version)
        {
            var releaseId = _registryService.Load("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ReleaseId", "").ToString();

            int releaseIdInt;
            int.TryParse(releaseId, out releaseIdInt);
            Log.InfoFormat("Windows 10 release Id {0} and return value {1} ", releaseId, releaseIdInt >= version);
            return releaseIdInt >= version;
        }


        public bool IsWindows11()
        {
            // Reads CurrentBuild rather than ReleaseId. A build of 22000 or above counts as
            // Windows 11, so "19045" gives false and "22631" gives true. A value that does not
            // parse gives false.
            var releaseId = _registryService.Load("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "CurrentBuild", "").ToString();

            int releaseIdInt;
            int.TryParse(releaseId, out releaseIdInt);
            Log.InfoFormat("Windows build version {0}", releaseId);

            return releaseIdInt >= 22000;
        }

        public string GetMicrosoftEdgeFilePath()
        {
            // for now only works for Windows10 only
            if (OSVersion != OSVersion.Win10)
            {
                return string.Empty;
            }

            // The Edge location depends on the release. From 1809 on it is
            // System32\MicrosoftEdgeCP.exe; before that it is the SystemApps package path. Both
            // are under the Windows folder.
            string filePath = Path.Combine(_environmentService.GetFolderPath(Environment.SpecialFolder.Windows), IsWindows10HigherBuildThen1809() ? "System32\\MicrosoftEdgeCP.exe" : @"SystemApps\Microsoft.MicrosoftEdge_8wekyb3d8bbwe\MicrosoftEdge.exe");

            // The file counts as present if either the path or its GetSystem32FolderAlias form
            // exists, but the unaliased path is what gets returned.
            if (!_diskIOService.IsFileExists(filePath) && !_diskIOService.IsFileExists(filePath.GetSystem32FolderAlias()))
            {
                return string.Empty;
            }

            return filePath;
        }

        public string GetIExplorerFilePath()
        {
            string path = "";

            string relativePath = @"Internet Explorer\iexplore.exe";

            string path1 = Path.Combine(_environmentService.ProgramFilesFolderPath, relativePath);
            string path2 = Path.Combine(_environmentService.ProgramFilesX86FolderPath, relativePath);
            // Program Files is tried first, and the x86 folder only on a 64-bit OS. If neither is
            // found, the result is "" and an error is logged.
            if (_diskIOService.IsFileExists(path1))
            {
                path = path1;
            }
            else if (_environmentService.Is64BitOperatingSystem && _diskIOService.IsFileExists(path2))
            {
                path = path2;
            }

            if (string.IsNullOrEmpty(path))
            {
                Log.ErrorFormat("IExplorer path couldn't found.");
            }

            return path;
        }

        public string GetInstalledPathForGivenAppName(string exeName)
        {
            // Lower-cased before searching. A null name throws here, outside the try, and reaches
            // the caller.
            exeName = exeName.ToLower();

            var path = string.Empty;

            try
            {
                // Three uninstall locations are tried in order, stopping at the first non-empty
                // DisplayIcon match: HKLM, then its Wow6432Node branch, then HKCU. An exception at
                // any step is logged, and the method returns whatever path was assigned so far.
                path = SearchRegistyForAppPath(exeName, RegistryRootType.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", "DisplayIcon");

                if (string.IsNullOrEmpty(path))
                {
                    path = SearchRegistyForAppPath(exeName, RegistryRootType.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall", "DisplayIcon");
                }

                if (string.IsNullOrEmpty(path))
                {
                    path = SearchRegistyForAppPath(exeName, RegistryRootType.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", "DisplayIcon");
                }
            }
            catch (Exception exception)
            {
                Log.WarnFormat("Couldn't obtain the installed path for given app name : {0}, error is {1}", exeName, exception.ToString());
            }

            return path;
        }

        public bool RepairApp()
        {
            try
            {
                string repairCommand = GetAppRepairPath();

                if (string.IsNullOrEmpty(repairCommand))
                {
                    Log.WarnFormat("No repair string returned");

                    return false;
                }

                // cmd /C runs the ModifyPath command line and then exits. A true result means only
                // that the start call did not throw, not that the repair succeeded.
                _processService.StartProcessSilentlyElevated("cmd.exe", "/C " + repairCommand, false);

                return true;
            }
            catch (Exception)
            {
                Log.WarnFormat("Unable to run repair app command");
            }

            return false;
        }

        private string GetAppRepairPath()
        {
            // Uninstall entries are searched for the fixed name "brabeza" using their ModifyPath
            // value, in the same three places and order as GetInstalledPathForGivenAppName.
            var exeName = "brabeza";
            var path = string.Empty;

            try
            {
                path = SearchRegistyForAppPath(exeName, RegistryRootType.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", "ModifyPath");
                if (string.IsNullOrEmpty(path))
                {
                    path = SearchRegistyForAppPath(exeName, RegistryRootType.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall", "ModifyPath");
                }
                if (string.IsNullOrEmpty(path))
                {
                    path = SearchRegistyForAppPath(exeName, RegistryRootType.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", "ModifyPath");
                }
            }
            catch (Exception exception)
            {
                Log.WarnFormat("Couldn't obtain the installed path for given app name : {0}, error is {1}", exeName, exception.ToString());
            }

            return path;
        }

        private string SearchRegistyForAppPath(string searchFor, RegistryRootType registryRootType, string registryKeyName, string valueName)
        {
            var path = string.Empty;

            var registryValue = _registryService.Search(searchFor, registryRootType, registryKeyName, valueName);

            if (!string.IsNullOrEmpty(registryValue))
            {
                // Keeps only the text before the first comma, so a DisplayIcon of C:\App\app.exe,0
                // yields C:\App\app.exe. A value with no comma is kept whole.
                path = registryValue.Split(',')[0];
            }

            return path;
        }

        // only specific to windows
        public string GetDefaultBrowserPath()
        {
            // exception has to be done because in windows-10 influenced laptop tablet devices, this key only return the Text value and the path
            var exceptionList = new Dictionary<string, Func<string>>
            {
                { "AppXq0fevzme2pys62n3e0fbqa7peapykr8v", () =>  GetMicrosoftEdgeFilePath() }
            };
            // A ProgId found in the exception list is answered by its delegate instead of a
            // registry command. For this one, the result is the Edge path from
            // GetMicrosoftEdgeFilePath, returned without CleanifyPath.
            return GetDefaultAppPath(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http", "HTTP", exceptionList);
        }

        public string GetDefaultMailtoPath()
        {
            // exception has to be done because in windows-10 influenced laptop tablet devices, this key only return the Text value and the path
            var exceptionList = new Dictionary<string, Func<string>>
            {
                { "AppXydk58wgm44se4b399557yyyj1w7mbmvd", () => "mailto:" }
            };
            // Here the listed ProgId yields the literal "mailto:" rather than a file path.
            return GetDefaultAppPath(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto", "MAILTO", exceptionList);
        }

        private string CleanifyPath(string pathString)
        {
            var path = "";

            // Takes the text between the first pair of double quotes. A command "C:\Apps\x.exe"
            // "%1", with its quotes, splits into "", C:\Apps\x.exe, a space, %1 and "", and part 1
            // is the path. An unquoted command gives a single part, which is logged and yields "".
            // A null input throws, which GetDefaultAppPath's catch handles.
            var lines = pathString.Split('\"');
            if (lines.Length > 1)
            {
                path = lines[1];
            }
            else
            {
                Log.ErrorFormat("Couldn't Clenaify the path : {0}", pathString);
            }

            return path;
        }

        /// <summary>
        /// If HKCU\&lt;key&gt;\UserChoice has a ProgId, that ProgId is either answered by the
        /// exception list or used to read ClassesRoot\&lt;ProgId&gt;\shell\open\command, cleaned to
        /// its quoted executable. Otherwise the lookup falls back to
        /// ClassesRoot\&lt;prefix&gt;\shell\open\command, then to HKCU\&lt;key&gt; itself. Any
        /// exception, including a non-string command value that reaches CleanifyPath as null, is
        /// logged and gives "".
        /// </summary>
        private string GetDefaultAppPath(string registryKeyName, string prefix, Dictionary<string, Func<string>> exceptionList)
        {
            string commandKeyTemplate = @"$REPLACE$\shell\open\command";
            string pathString = "";

            try
            {
                object defaultBrowserValue = _registryService.Load(RegistryRootType.CurrentUser, registryKeyName + @"\UserChoice", "ProgId");

                if (defaultBrowserValue != null && !string.IsNullOrEmpty(defaultBrowserValue.ToString()))
                {
                    string keyValue = defaultBrowserValue.ToString();

                    if (exceptionList.ContainsKey(keyValue))
                    {
                        return exceptionList[keyValue]();
                    }

                    // For ProgId "SomeProgId" this gives SomeProgId\shell\open\command.
                    string commandKeyName = commandKeyTemplate.Replace("$REPLACE$", keyValue);

                    object browserFilePath = _registryService.Load(RegistryRootType.ClassesRoot, commandKeyName);
                    if (browserFilePath != null)
                    {
                        pathString = CleanifyPath(browserFilePath as string);
                    }
                }
                else
                {
                    // Fallback when no user choice is recorded, for example
                    // HTTP\shell\open\command for the browser.
                    object webKey = _registryService.Load(RegistryRootType.ClassesRoot, prefix + "\\shell\\open\\command");
                    if (webKey == null)
                    {
                        webKey = _registryService.Load(RegistryRootType.CurrentUser, registryKeyName);
                    }

                    if (webKey != null && !string.IsNullOrEmpty(webKey.ToString()))
                    {
                        pathString = CleanifyPath(webKey as string);
                    }
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Unable to obtain default browser data. ex is : {0}", e.ToString());
            }

            return pathString;
        }

        public bool HasWindowsSecurityPatch()
        {
            // The path comes from Environment.SystemDirectory, and the version is read with
            // FileVersionInfo directly, so only the existence check goes through the disk service.
            string filePath = Path.Combine(Environment.SystemDirectory, "pcadm.dll");
            filePath = filePath.GetSystem32FolderAlias();

            Log.Info("Loking for version of " + filePath);

            if (_diskIOService.IsFileExists(filePath))
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(filePath);
                Log.Info($"Version of the files is {versionInfo}");
                // Only the fourth version field is compared: a.b.c.18740 gives false, while
                // a.b.c.18741 or higher gives true. A missing file also gives false.
                return versionInfo.ProductPrivatePart >= 18741;
            }

            return false;
        }

        public bool IsPreSigningHotfix()
        {
            // Only Windows 7 can give true, and then only when HasWindowsSecurityPatch is false.
            // Every other version gives false, and versions below 6.1 throw from OSVersion.
            if (OSVersion == OSVersion.Win7)
            {
                Log.Info("Windows 7 detected");

                return HasWindowsSecurityPatch() == false;
            }

            return false;
        }
    }
}
