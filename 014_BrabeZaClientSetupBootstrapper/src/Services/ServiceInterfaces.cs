/*
 * Declares the bootstrapper's service contracts: starting processes and the browser, turning
 * Windows Installer messages into shared XvMsiMessage values, starting the event logger, checking
 * for .NET desktop runtimes, and two empty marker interfaces with empty classes.
 */
using BrabeZa.Client.Setup.Shared.MsiMessages;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Collections.Generic;

namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public interface ISystemService
    {
        bool IsProcessElevated();
        /// <summary>
        /// SystemService starts the program through runas.exe with a reduced trust level, so the
        /// program does not run elevated.
        /// </summary>
        void StartProcessUnelevated(string fileName, string arguments);
        void StartProcess(string fileName, string arguments);
        void OpenWindowsUpdate();
    }

    public interface IUserWebBrowser
    {
        void OpenUrl(string url);
    }

    public interface IMsiMessageService
    {
        XvMsiMessage GetMessage(InstallMessage messageType, IEnumerable<string> data);
    }

    public interface IBootstrapperEventLogger
    {
        void Start();
    }

    public interface INetCoreInstallerService
    {
        /// <summary>
        /// The implementation matches majorVersion against runtime folder names such as 6.0.25, and
        /// is64Bit picks the x64 or x86 install.
        /// </summary>
        bool IsDesktopRuntimeInstalled(int majorVersion, bool is64Bit);
    }

    /// <summary>
    /// Registered in the container; no class present injects it.
    /// </summary>
    public interface IDialogService
    {
    }

    /// <summary>
    /// Registered in the container; no class present injects it.
    /// </summary>
    public interface ILanguageService
    {
    }

    public class DialogService : IDialogService
    {
    }

    public class LanguageService : ILanguageService
    {
    }
}
