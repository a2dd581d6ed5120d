/*
 * Starts the app service process. Debug builds first prepare debugging, then one AppService runs
 * under the service control manager or as a console app. With a debugger attached, preparation
 * needs administrator rights, stops the running installed service and starts a permissions script
 * found from the solution folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceProcess;
using BrabeZa.Common.Shared.BuildConfig;
using Microsoft.Extensions.Hosting.WindowsServices;

namespace BrabeZa.AppService
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var buildConfigHelper = new BuildConfigurationHelper();

            if (buildConfigHelper.IsDebug)
            {
                SetupDebugging();
            }

            bool isWindowsService = WindowsServiceHelpers.IsWindowsService();
            var service = new AppService();

            // Under the service control manager the host must go through ServiceBase.Run (reached
            // through the service's own type, whichever ServiceBase it derives from); from a console
            // the same service runs directly with the given arguments.
            if (isWindowsService)
            {
                AppService.Run(service);
            }
            else
            {
                service.RunAsConsole(args);
            }
        }

        static private void SetupDebugging()
        {
            if (Debugger.IsAttached)
            {
                if (!IsAdministrator())
                {
                    throw new InvalidOperationException("Please Debug the service as an administrator");
                }

                var targetService = new ServiceController("BrabeZa App Service");

                // The script runs only when the installed service was running and has just been
                // stopped; if the service was already stopped, nothing else happens.
                if (targetService.Status == ServiceControllerStatus.Running)
                {
                    targetService.Stop();

                    GrantPermissions();
                }
            }
            else
            {
                Debugger.Launch();
            }
        }

        private static DirectoryInfo TryGetSolutionDirectoryInfo(string currentPath = null)
        {
            var directory = new DirectoryInfo(currentPath ?? Directory.GetCurrentDirectory());
            // Walks upward from the start folder until a folder holding a .sln file is found; if
            // no folder up to the root has one, Parent becomes null and null is returned.
            while (directory != null && !directory.GetFiles("*.sln").Any())
            {
                directory = directory.Parent;
            }

            return directory;
        }

        private static bool IsAdministrator()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        private static void GrantPermissions()
        {
            // The script is resolved beside the solution folder: a solution in C:\src\app gives
            // C:\src\Scripts\dev\grant-permissions-to-access-tokens.cmd.
            var path = $@"{Path.GetFullPath(Path.Combine(TryGetSolutionDirectoryInfo().FullName, @"../Scripts/dev/grant-permissions-to-access-tokens.cmd"))}";
            var args = $@"/C ""{path}""";

            // cmd /C runs the quoted script and then exits; Process.Start does not wait, so Main
            // goes on while the script runs.
            Process.Start("cmd", args);
        }
    }
}
