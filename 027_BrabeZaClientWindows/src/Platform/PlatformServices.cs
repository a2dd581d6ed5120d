/*
 * Answers Windows-specific questions for the client: OS version checks, where an installed
 * program, the browser or the default mail handler lives, and a machine reboot. All registry,
 * environment, disk and process access goes through the four injected services, so each result
 * depends only on what they report. GetDefaultBrowserPath and GetDefaultMailtoPath share
 * GetDefaultAppPath. That method reads the user's ProgId choice, then a shell open command, and
 * extracts the quoted executable with CleanifyPath. GetMicrosoftEdgeFilePath builds on the two
 * version checks.
 */
using System;
using System.Collections.Generic;
using Common.Logging;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services;

namespace BrabeZa.Client.Windows.Platform
{
    public interface IPlatformServices
    {
        bool IsWindows10();
        void RebootMachine();
        bool IsWindows10HigherBuildThen1809();
        string GetMicrosoftEdgeFilePath();
        string GetInstalledPathForGivenAppName(string exeName);
        string GetDefaultBrowserPath();
        string GetDefaultMailtoPath();
        string GetIExplorerFilePath();
    }

    public class PlatformServices : IPlatformServices
    {
        private static readonly ILog Log = LogManager.GetLogger<PlatformServices>();
        private readonly IRegistryService _registryService;
        private readonly IEnvironmentService _environmentService;
        private readonly IDiskIOService _diskIOService;
        private readonly IDiagnosticsService _diagnosticsService;

        public PlatformServices(
            IRegistryService registryService,
            IEnvironmentService environmentService,
            IDiskIOService diskIOService,
            IDiagnosticsService diagnosticsService)
        {
            _registryService = registryService;
            _environmentService = environmentService;
            _diskIOService = diskIOService;
            _diagnosticsService = diagnosticsService;
        }

        public void RebootMachine()
        {
            // Running shutdown.exe with "-r -t 0" requests a restart with a zero-second delay.
            _diagnosticsService.StartProcess("shutdown.exe", "-r -t 0");
        }

        public bool IsWindows10()
        {
            // Only a major version of exactly 10 counts; any other value returns false.
            return _environmentService.OSMajorVersion == 10;
        }

        public bool IsWindows10HigherBuildThen1809()
        {
            var windowsReleaseId = _registryService.Load(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                                                    "ReleaseId",
                                                    "").ToString();
            var versionNum = 0;
            // A missing or non-numeric ReleaseId leaves versionNum at 0, so the result is false;
            // "1903" gives true and "1803" gives false.
            int.TryParse(windowsReleaseId, out versionNum);
            Log.InfoFormat("Windows 10 release Id {0} and return value {1} ", windowsReleaseId, versionNum >= 1809);
            return (versionNum >= 1809);
        }

        public string GetMicrosoftEdgeFilePath()
        {
            if (!IsWindows10())
                return string.Empty;
            
            // The second path is used unless the release check passes, in which case the first
            // path replaces it.
            var microsoftEdgePath = @"C:\Windows\System32\MicrosoftEdgeCP.exe";
            var microsoftEdge64Path = @"C:\Windows\SystemApps\Microsoft.MicrosoftEdge_8wekyb3d8bbwe\MicrosoftEdge.exe";
            
            if (IsWindows10HigherBuildThen1809())
                microsoftEdge64Path = microsoftEdgePath;

            // Existence is tested on the path as rewritten by GetSystem32FolderAlias, but the
            // unrewritten path is the one returned.
            if (!_diskIOService.IsFileExists(microsoftEdge64Path.GetSystem32FolderAlias()))
                return string.Empty;

            return microsoftEdge64Path;
        }

        public string GetIExplorerFilePath()
        {
            var internetExplorerPath = "";
            var internetExplorerPath64 = @"\Internet Explorer\iexplore.exe";

            // ProgramFilesFolderPath is tried first, and ProgramFilesX86FolderPath only on a
            // 64-bit OS. If neither folder holds the file, an empty string is returned and an
            // error is logged.
            if (_diskIOService.IsFileExists(_environmentService.ProgramFilesFolderPath + internetExplorerPath64))
            {
                internetExplorerPath = _environmentService.ProgramFilesFolderPath + internetExplorerPath64;
            }
            else if (_environmentService.Is64BitOperatingSystem
                     && _diskIOService.IsFileExists(_environmentService.ProgramFilesX86FolderPath +
                                                    internetExplorerPath64))
            {
                internetExplorerPath = _environmentService.ProgramFilesX86FolderPath + internetExplorerPath64;
            }

            if (string.IsNullOrEmpty(internetExplorerPath))
                Log.ErrorFormat("IExplorer path couldn't found.");

            return internetExplorerPath;
        }

        public string GetInstalledPathForGivenAppName(string exeName)
        {
            // The name is lower-cased before searching; a null exeName throws here, outside the
            // try.
            exeName = exeName.ToLower();
            var installPath = string.Empty;

            //Search with exceopted registry
            try
            {
                // Three Uninstall keys are searched in order (HKLM, HKLM's Wow6432Node, then
                // HKCU), and the first non-empty match wins. An exception in any search is logged,
                // and whatever was found so far, possibly empty, is returned.
                installPath = SearchRegistyForAppPath(exeName, RegistryRootType.LocalMachine,
                    "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall", "DisplayIcon");

                if (string.IsNullOrEmpty(installPath))
                    installPath = SearchRegistyForAppPath(exeName, RegistryRootType.LocalMachine,
                        "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall", "DisplayIcon");

                if (string.IsNullOrEmpty(installPath))
                    installPath = SearchRegistyForAppPath(exeName, RegistryRootType.CurrentUser,
                        "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall", "DisplayIcon");
            }
            catch (Exception ex)
            {
                Log.WarnFormat("Couldn't obtain the installed path for given app name : {0}, error is {1}", exeName, ex.ToString());
            }

            return installPath;
        }

        private string SearchRegistyForAppPath(string searchFor, RegistryRootType registryRootType, string registryKeyName,
                                               string valueName)
        {
            var installedPath = string.Empty;
            var registryData = _registryService.Search(searchFor, registryRootType, registryKeyName, valueName);

            if (!string.IsNullOrEmpty(registryData))
            {
                // DisplayIcon data may carry an icon index after a comma, so only the part before
                // the first comma is kept: "C:\App\app.exe,0" becomes "C:\App\app.exe".
                installedPath = registryData.Split(',')[0];
            }

            return installedPath;
        }

        public string GetDefaultBrowserPath()
        {
            // A ProgId listed here skips the registry command lookup and returns its delegate's
            // result instead; the key must match exactly, including case.
            var exceptionList = new Dictionary<string, Func<string>>
                                {
                                    {"AppXq0fevzme2pys62n3e0fbqa7peapykr8v", GetMicrosoftEdgeFilePath}
                                };

            return GetDefaultAppPath(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http", "HTTP", exceptionList);
        }

        public string GetDefaultMailtoPath()
        {
            // For this ProgId the literal "mailto:" is returned instead of an executable path.
            var exceptionList = new Dictionary<string, Func<string>>
                                {
                                    {"AppXydk58wgm44se4b399557yyyj1w7mbmvd", () => {return "mailto:";} }
                                };

            return GetDefaultAppPath(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\mailto", "MAILTO", exceptionList);
        }
        
        private string CleanifyPath(string pathString)
        {
            var result = "";

            // Returns the text between the first two double quotes. For "C:\B\b.exe" -- "%1" the
            // pieces are "", C:\B\b.exe, " -- ", %1 and "", which yields C:\B\b.exe. An unquoted
            // command gives a single piece, so the result is an empty string plus an error log.
            var components = pathString.Split('"');

            if (components.Length > 1)
                result = components[1];
            else
                Log.ErrorFormat("Couldn't Clenaify the path : {0}", pathString);

            return result;
        }

        private string GetDefaultAppPath(string registryKeyName, string prefix, Dictionary<string, Func<string>> exceptionList)
        {
            // $REPLACE$ is swapped for the ProgId, giving the HKCR key ProgId\shell\open\command,
            // which is read with a null value name.
            const string commandLineSuffix = @"$REPLACE$\shell\open\command";

            var path = "";

            try
            {
                //check for specific browser in the beginning
                var progId = _registryService.Load(RegistryRootType.CurrentUser,
                                                      registryKeyName + @"\UserChoice", "ProgId");
                // A non-empty UserChoice ProgId takes priority; the code falls back to the
                // protocol's own command key only when there is none.
                if (progId != null && !string.IsNullOrEmpty(progId.ToString()))
                {
                    var appName = progId.ToString();

                    if (exceptionList.ContainsKey(appName))
                    {
                        // Because this returns from inside the try, an exception thrown by the
                        // delegate is also caught and logged, and an empty path comes back.
                        return exceptionList[appName].Invoke();
                    }

                    var softwarePath = commandLineSuffix.Replace("$REPLACE$", appName);

                    var browserInfo = _registryService.Load(RegistryRootType.ClassesRoot,
                                                            softwarePath, null);

                    // A non-string value reaches CleanifyPath as null; the resulting exception is
                    // caught below and an empty path is returned.
                    if(browserInfo != null)
                        path = CleanifyPath(browserInfo as string);
                }
                else
                {
                    //checking for registry by protocol
                    var data = _registryService.Load(RegistryRootType.ClassesRoot,
                                                      prefix + @"\shell\open\command");
                    // HKCR\<prefix>\shell\open\command, for example HTTP\shell\open\command, is
                    // read first; the UrlAssociations key itself under HKCU is read only if that
                    // gives null.
                    if (data == null)
                        data = _registryService.Load(RegistryRootType.CurrentUser,
                                                      registryKeyName);

                    if (data != null && !string.IsNullOrEmpty(data.ToString()))
                    {
                        path = CleanifyPath(data as string);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the lookup ends here, and the method returns an empty string.
                Log.ErrorFormat("Unable to obtain default browser data. ex is : {0}", ex.ToString());
            }

            return path;
        }

    }
}
