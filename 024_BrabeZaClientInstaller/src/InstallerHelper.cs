/*
 * Removes the whole client or just the engine and reports the outcome as a process exit code, 0
 * for success and 1 otherwise. UninstallApp runs the engine, TAP and split tunnel removals in
 * turn, logging and swallowing each failure so one broken step does not block the next. It then
 * deletes per-user settings folders and only afterwards checks what is still installed.
 * UninstallEngineOnly does no such catching, so a failed engine uninstall surfaces as an exception
 * from Wait.
 */
using System;
using Common.Logging;
using BrabeZa.Client.Installer.Installers;
using System.IO;

namespace BrabeZa.Client.Installer
{
    public class InstallerHelper
    {
        private static readonly ILog Log = LogManager.GetLogger<InstallerHelper>();

        public static int UninstallApp()
        {
            var engineInstaller = new EngineInstaller();
            try
            {
                engineInstaller.Uninstall().Wait();
            }
            catch (Exception e)
            {
                Log.Error("Failed to uninstall Engine", e);
            }

            var tapInstaller = new TAPInstaller();
            try
            {
                tapInstaller.Remove().Wait();
            }
            catch (Exception e)
            {
                Log.Error("Failed to remove TAP", e);
            }

            var stInstaller = new SplitTunnelInstaller();
            try
            {
                stInstaller.Remove().Wait();
            }
            catch (Exception e)
            {
                Log.Error("Failed to remove Split Tunneling driver", e);
            }

            RemoveSettingsFiles();

            // Any leftover engine service or TAP driver fails the uninstall.
            if (engineInstaller.IsInstalled() || tapInstaller.IsInstalled())
            {
                return 1;
            }

            // A split tunnel driver that is still present is tolerated only when
            // IsPreSigningHotfix returns true, which needs an OS version of 6.0 or 6.1.
            if (stInstaller.IsInstalled())
            {
                if (!InstallUtils.IsPreSigningHotfix())
                {
                    return 1;
                }
            }

            return 0;
        }

        public static bool RequiresUserInput()
        {
            var tapInstaller = new TAPInstaller();
            // Only queries the TAP installer; nothing is installed or changed here.
            return !tapInstaller.IsDriverFileInstalledAndUpToDate(); 
        }

        public static int UninstallEngineOnly()
        {
            var engineInstaller = new EngineInstaller();
            engineInstaller.Uninstall().Wait();
            if (!engineInstaller.IsInstalled())
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Best effort: a failure to delete one folder is logged and the loop moves on, and a
        /// missing BrabeZa folder is ignored by the outer catch.
        /// </summary>
        public static void RemoveSettingsFiles()
        {
            try
            {
                // Matches folders whose names start with BrabeZa.exe under the local application
                // data folder of the user running the process.
                var directories = Directory.GetDirectories(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrabeZa"), "BrabeZa.exe*");
                foreach (var dir in directories)
                {
                    try
                    {
                        Log.Info(string.Format("Deleting directory : {0}", dir));
                        // Recursive delete, so the folder goes together with everything inside it.
                        Directory.Delete(dir, true);
                        Log.Info("Succeeded in deleting directory");
                    }
                    catch
                    {
                        Log.Info(string.Format("Failed to delete directory : {0}", dir));
                    }
                }
            }
            catch { }
        }
    }
}
