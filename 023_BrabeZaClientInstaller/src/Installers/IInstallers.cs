/*
 * Contracts for the per-driver installers, plus a driver installer that does the work and keeps
 * failure flags by device name. The TAP, WinTun and PKF contracts share check, remove and install
 * calls; IDcoInstaller adds nothing to ITAPInstaller, and the old WinTun contract covers only
 * removal.
 */
using System.Threading.Tasks;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Installer.Installers
{
    public interface IDriverInstaller
    {
        void SetFailToInstallFlag(string deviceName);
        bool IsFailToInstallFlagSet(string deviceName);
        void ClearFailToInstallFlag(string deviceName);
        bool IsInstalled(string deviceName, DiskLocation sysPath);
        bool IsUninstalled(string deviceName);
        /// <summary>
        /// Remove yields a bool, but InstallerActions ignores it and checks IsUninstalled
        /// afterwards.
        /// </summary>
        Task<bool> Remove(string deviceName);
        Task Install(string deviceName, DiskLocation infPath);
        bool SetMTU(string deviceName);
    }

    public interface ITAPInstaller
    {
        bool ShouldInstall();
        bool IsInstalled();
        bool IsUninstalled();
        Task<bool> Remove();
        Task Install();
        bool SetMTU();
    }

    public interface IDcoInstaller : ITAPInstaller
    {
    }

    public interface IWinTunInstaller
    {
        bool ShouldInstall();
        bool IsInstalled();
        bool IsUninstalled();
        Task<bool> Remove();
        Task Install();
        bool SetMTU();
    }

    public interface IOldWinTunInstaller
    {
        bool IsUninstalled();
        Task<bool> Remove();
    }

    public interface IPKFInstaller
    {
        bool ShouldInstall();
        bool IsInstalled();
        bool IsUninstalled();
        Task<bool> Remove();
        Task Install();
    }

    public interface ISplitTunnelInstaller
    {
        bool ShouldInstall();
        bool IsInstalled();
        /// <summary>
        /// There is no IsUninstalled and Remove yields no result, so removal can only be judged by
        /// querying state afterwards.
        /// </summary>
        Task Remove();
        Task Install();
    }
}
