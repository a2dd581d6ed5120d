/*
 * Implements the Windows-facing services. Elevation is checked through the current token's
 * Administrator role. Programs start through runas for an unelevated start, or directly, while
 * URLs and settings pages go through the shell. .NET desktop runtimes are found by version folders
 * under the shared framework directory. Each launch disposes its Process handle at once and does
 * not wait for the program.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;

namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public class SystemService : ISystemService
    {
        public bool IsProcessElevated()
        {
            // WindowsIdentity holds a token handle, so it is disposed once the role check is done.
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// Starts the program with a basic-user token through runas, so it does not inherit the
        /// setup's elevation.
        /// </summary>
        public void StartProcessUnelevated(string fileName, string arguments)
        {
            // runas takes the whole command as one quoted argument, so the file name's own quotes
            // are escaped. For example, C:\App\a.exe with -x becomes "\"C:\App\a.exe\" -x".
            var commandLine = string.IsNullOrEmpty(arguments) ? $"\\\"{fileName}\\\"" : $"\\\"{fileName}\\\" {arguments}";
            var runas = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "runas.exe");
            using (Process.Start(new ProcessStartInfo(runas, $"/trustlevel:0x20000 \"{commandLine}\"") { UseShellExecute = false, CreateNoWindow = true }))
            {
            }
        }

        public void StartProcess(string fileName, string arguments)
        {
            using (Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false }))
            {
            }
        }

        public void OpenWindowsUpdate()
        {
            // ms-settings URIs, like the URLs in OpenUrl, open only through the shell, hence
            // UseShellExecute true.
            using (Process.Start(new ProcessStartInfo("ms-settings:windowsupdate") { UseShellExecute = true }))
            {
            }
        }
    }

    public class UserWebBrowser : IUserWebBrowser
    {
        public void OpenUrl(string url)
        {
            using (Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }))
            {
            }
        }
    }

    /// <summary>
    /// Finds installed .NET desktop runtimes by their shared framework folders.
    /// </summary>
    public class NetCoreInstallerService : INetCoreInstallerService
    {
        public bool IsDesktopRuntimeInstalled(int majorVersion, bool is64Bit)
        {
            // The x64 runtime lives under the 64-bit Program Files. x86 requests, and any request
            // on 32-bit Windows, use the x86 folder.
            var programFiles = Environment.GetFolderPath(is64Bit && Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFiles
                : Environment.SpecialFolder.ProgramFilesX86);
            // A 32-bit process is given the x86 path even for ProgramFiles, so ProgramW6432
            // supplies the real 64-bit folder. If that variable is unset, the path found above is
            // kept.
            if (is64Bit && !Environment.Is64BitProcess && Environment.Is64BitOperatingSystem)
            {
                programFiles = Environment.GetEnvironmentVariable("ProgramW6432") ?? programFiles;
            }

            var frameworkDir = Path.Combine(programFiles, "dotnet", "shared", "Microsoft.WindowsDesktop.App");
            // Any subfolder named with the major version and a dot counts, e.g. 6.0.25 for 6. An
            // empty Program Files path means not installed.
            return !string.IsNullOrEmpty(programFiles)
                && Directory.Exists(frameworkDir)
                && Directory.GetDirectories(frameworkDir, majorVersion + ".*").Length > 0;
        }
    }
}
