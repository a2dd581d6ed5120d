/*
 * Drives the engine's Windows service by launching external tools and waiting for them. nssm
 * registers, configures, stops and removes the service, net.exe starts and stops it, and the
 * engine daemon itself runs data migration. Every tool call goes through CallExe, which blocks up
 * to a timeout and logs the exit code and output, while the public Start, Stop, Install and
 * Uninstall wrap those blocking calls in background tasks. Service state is read back through
 * ServiceController rather than from exit codes, and a flag file on disk can make Install do
 * nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using Common.Logging;
namespace BrabeZa.Client.Installer.Installers
{
    /// <summary>
    /// Manages the BrabeZaService Windows service through nssm and net.exe. All paths are fixed
    /// when the class is first used.
    /// </summary>
    public class EngineInstaller : IEngineInstaller
    {
        /// <summary>
        /// Only the file's existence matters; while it exists, Install returns without touching the
        /// service.
        /// </summary>
        private static readonly string FailToInstallFlagPath = @"C:\ProgramData\BrabeZa\v4\FailToInstallEngineFlag";
        private static readonly string XvpndPath;

        private static readonly string NssmPath;

        private static readonly string DebugKeyPath;

        private static readonly string UserFilePath = @"C:\ProgramData\BrabeZa\v4\userdata2.dat";
        /// <summary>
        /// If either of these files exists, migration counts as already done.
        /// </summary>
        private static readonly string[] MigrationCheckFilePaths = new string[]{@"C:\ProgramData\BrabeZa\v4\data\e21fb121.bin", @"C:\ProgramData\BrabeZa\v4\data\f8emn5ck.bin"};
        private static readonly string EngineFilesFolder = @"C:\ProgramData\BrabeZa\v4";

        private static readonly string NetPath;
        private static readonly ILog Log = LogManager.GetLogger<EngineInstaller>();

        static EngineInstaller()
        {
            // Picks the nssm build by operating system bitness, not by the bitness of this
            // process.
            var exePath = Environment.Is64BitOperatingSystem ? "amd64" : "x86";
            // Outside an installed layout the fixed Program Files (x86) paths are used; inside it,
            // paths are resolved one level up from this executable's folder.
            if (!PathUtils.IsInstalled)
            {
                Log.Info("Initialising EngineInstaller: We are running from Visual Studio");
                XvpndPath = @"C:\Program Files (x86)\BrabeZa\brabezad\brabezad.exe";
                NssmPath = String.Format(@"C:\Program Files (x86)\BrabeZa\bootstrap\{0}\nssm.exe", exePath);
                DebugKeyPath = @"C:\Program Files (x86)\BrabeZa\brabezad\DEBUG_KEY";
            }
            else
            {
                Log.Info("Initialising EngineInstaller: We are running from Program File (x86)");
                XvpndPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\brabezad\brabezad.exe");
                // Only this path is wrapped in quotes here; XvpndPath gets its quotes when it is
                // put into the nssm install arguments.
                NssmPath = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, String.Format(@"..\bootstrap\{0}\nssm.exe", exePath)) + "\"";
                DebugKeyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\brabezad\DEBUG_KEY");
            }

            NetPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "net.exe");

            Log.Info(string.Format("XvpndPath = {0}", XvpndPath));
            Log.Info(string.Format("NssmPath = {0}", NssmPath));
            Log.Info(string.Format("NetPath = {0}", NetPath));
            Log.Info(string.Format("DebugKeyPath = {0}", DebugKeyPath));
            Log.Info(string.Format("Fail flag set = {0}", IsFailToInstallFlagSet()));
        }

        public static void SetFailToInstallFlag()
        {
            if (!File.Exists(FailToInstallFlagPath))
                File.Create(FailToInstallFlagPath).Dispose();
        }

        public static bool IsFailToInstallFlagSet()
        {
            return File.Exists(FailToInstallFlagPath);
        }

        public static void ClearFailToInstallFlag()
        {
            File.Delete(FailToInstallFlagPath);
        }

        public Task Start()
        {
            // The task finishes when net.exe exits or after 60 seconds, and the exit code is
            // discarded.
            return Task.Factory.StartNew(() => CallExe("net.exe", "start brabezaservice", 60));
        }

        public Task Stop()
        {
            return Task.Factory.StartNew(() =>
            {
                // The staging service is stopped first; CallExe does not throw on a nonzero exit
                // code, so a missing staging service does not prevent the second call.
                CallExe("net.exe", "stop brabezaservice_staging", 60);
                CallExe("net.exe", "stop brabezaservice", 60);
            });
        }

        public Task Restart()
        {
            return Task.Factory.StartNew(() =>
            {
                // ContinueWith runs Start after Stop whether Stop completed normally or faulted.
                Stop().ContinueWith(task => Start());
            });
        }

        public Task Install()
        {
            return Task.Factory.StartNew(() =>
            {
                // Checked inside the task, so a set flag still gives a task that completes
                // normally.
                if (IsFailToInstallFlagSet())
                    return;
                var arguments = String.Format("install BrabeZaService \"{0}\"", XvpndPath);
                // Registers the service under nssm, pointing at the daemon; the set calls below
                // target that service name and so must come after it.
                CallExe(NssmPath, arguments, 60);

                // litesetup hardcodes the path to workdir so we will to it to
                var workdirArg = string.Format("--workdir C:\\ProgramData\\BrabeZa\\v4\\ --client-version {0} --client-build {1} ", InstallUtils.ClientVersion, InstallUtils.BuildVersion);
                SetServiceParam("AppParameters", workdirArg + " --verbose start");

                // litesetup has same display name for both
                SetServiceParam("DisplayName", "BrabeZa Service");
                SetServiceParam("Description", "This service enables BrabeZa to connect to VPN locations and allows Network Lock to operate. It also ensures that VPN locations and configuration settings are updated on a regular basis. If this service is stopped, BrabeZa will not function and any VPN connection will be terminated.");

                // I think this is the default
                SetServiceParam("AppNoConsole", "1");
            });
        }

        public Task Uninstall()
        {
            return Task.Factory.StartNew(() =>
            {
                // Stops before removing; the confirm argument lets nssm remove the service without
                // asking.
                CallExe(NssmPath, "stop BrabeZaService", 60);
                CallExe(NssmPath, "remove BrabeZaService confirm", 60);
            });
        }

        public bool IsInstalled()
        {
            var controllers = ServiceController.GetServices();
            // Names are compared after lowercasing, so any casing matches; only the non-staging
            // service decides the result.
            var normalInstalled = controllers.Any(controller => controller.ServiceName.ToLower() == "brabezaservice");
            var stagingInstalled = controllers.Any(controller => controller.ServiceName.ToLower() == "brabezaservice_staging");
            var isInstalled = normalInstalled;
            Log.Info(string.Format("IsInstalled = {0}", isInstalled));
            return isInstalled;
        }

        public bool IsStarted()
        {
            var controllers = ServiceController.GetServices();
            // True only when the normal service exists and either the normal or the staging
            // service reports Running.
            var isStarted = IsInstalled() && controllers.Any(controller => (controller.ServiceName.ToLower() == "brabezaservice" || controller.ServiceName.ToLower() == "brabezaservice_staging") && controller.Status == ServiceControllerStatus.Running);
            Log.Info(string.Format("IsInstalled = {0}", isStarted));
            return isStarted;
        }

        private static void SetServiceParam(string param, string value)
        {
            SetServiceParam("BrabeZaService", param, value);
        }

        private static void SetStagingServiceParam(string param, string value)
        {
            SetServiceParam("BrabeZaService_Staging", param, value);
        }

        /// <summary>
        /// Every configuration change becomes one nssm set call on the named service with a 60
        /// second limit.
        /// </summary>
        private static void SetServiceParam(string service, string param, string value)
        {
            CallExe(NssmPath, string.Format("set {0} {1} {2}", service, param, value), 60);
        }

        /// <summary>
        /// Starts the tool without a shell or window, with both output streams redirected, and
        /// blocks for up to timeoutAsSecons seconds (60 gives a 60000 ms wait). Returns the exit
        /// code, or null if the process is still running at the deadline; in that case the process
        /// is left running and its output is not read. A failure to start, such as a missing file,
        /// is thrown from Process.Start.
        /// </summary>
        private static int? CallExe(string path, string args, int timeoutAsSecons = 60)
        {
            Log.Info(string.Format("Calling {0} {1}", path, args));
            var startInfo = new ProcessStartInfo()
            {
                FileName = path,
                Arguments = args,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            var process = new Process { StartInfo = startInfo, EnableRaisingEvents = true };

            process.Start();

            var ret = process.WaitForExit(timeoutAsSecons * 1000);
            if (!ret)
            {
                Log.Info(string.Format("Process still running after {0} seconds for {1} {2}", timeoutAsSecons, path, args));
                return null;
            }

            var stdOut = process.StandardOutput.ReadToEnd();
            process.StandardOutput.Dispose();

            var stdErr = process.StandardError.ReadToEnd();
            process.StandardError.Dispose();

            Log.Info(string.Format("Process exited with code {0} for {1} {2}", process.ExitCode, path, args));
            if (!string.IsNullOrEmpty(stdOut))
                Log.Info(string.Format("Process exited with standard output : {0}", stdOut));
            if (!string.IsNullOrEmpty(stdErr))
                Log.Info(string.Format("Process exited with standard error : {0}", stdErr));

            if (!ret)
            {
                return null;
            }

            return process.ExitCode;
        }

        public bool IsMigrationNeeded()
        {
            // True when userdata2.dat exists and neither check file does; with no user data there
            // is nothing to migrate.
            return File.Exists(UserFilePath) && !MigrationCheckFilePaths.Any(File.Exists);
        }

        public int Migrate()
        {
            // A timeout gives null and is reported as 1; otherwise the daemon's own exit code is
            // returned unchanged, and callers treat 0 as success.
            var returnCode = CallExe(XvpndPath, "--workdir \"" + EngineFilesFolder + "\" --client-version " + InstallUtils.ClientVersion + " migrate", 60);
            if (returnCode != null)
            {
                return (int)returnCode;
            }
            return 1;
        }
    }
}
