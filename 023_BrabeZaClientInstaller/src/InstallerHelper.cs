/*
 * Uninstalls the client by removing the WinTun and TAP drivers through their installer interfaces,
 * then deleting settings folders under the user's local application data. UninstallApp blocks on
 * each driver removal in turn before the file cleanup starts. RemoveSettingsFiles can also be
 * called on its own, and it logs or swallows its own errors instead of throwing.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using Common.Logging;
using BrabeZa.Client.Installer.Installers;

#endregion

namespace BrabeZa.Client.Installer
{
    public class InstallerHelper
    {
        private static readonly ILog Log = LogManager.GetLogger<InstallerHelper>();

        /// <summary>
        /// Returns 0 whenever it completes; a faulted Remove task rethrows from Wait as an
        /// AggregateException, which skips every later step.
        /// </summary>
        public static int UninstallApp(IWinTunInstaller winTunInstaller, ITAPInstaller tapInstaller)
        {
            winTunInstaller.Remove().Wait();
            tapInstaller.Remove().Wait();
            RemoveSettingsFiles();
            return 0;
        }

        public static void RemoveSettingsFiles()
        {
            try
            {
                var appPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var appDataFolder = Path.Combine(appPath, "BrabeZa");
                // Only subfolders whose names start with "BrabeZa.exe" are removed; other contents
                // of the BrabeZa folder stay. A missing BrabeZa folder throws, which the outer
                // catch swallows.
                var directories = Directory.GetDirectories(appDataFolder, "BrabeZa.exe*");

                foreach (var directoryPath in directories)
                {
                    // A failure on one directory is logged, and the loop moves on to the next
                    // directory.
                    try
                    {
                        Log.Info("Deleting directory : " + directoryPath);
                        Directory.Delete(directoryPath, true);
                        Log.Info("Succeeded in deleting directory");
                    }
                    catch
                    {
                        Log.Info("Failed to delete directory : " + directoryPath);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
