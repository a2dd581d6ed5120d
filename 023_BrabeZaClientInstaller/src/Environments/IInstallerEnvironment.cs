using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Installer.Environments
{
    /// <summary>
    /// Driver device names and the paths of the driver files and tools the installers run.
    /// </summary>
    public interface IInstallerEnvironment
    {
        DiskLocation TapInstallPath { get; }
        string PKFDeviceName { get; }
        DiskLocation PKFInfPath { get; }
        DiskLocation PKFSysPath { get; }
        string WinTunDeviceName { get; }
        DiskLocation WinTunInfPath { get; }
        DiskLocation WinTunSysPath { get; }
        string OldWinTunDeviceName { get; }
        string TapDeviceName { get; }
        DiskLocation TapInfPath { get; }
        DiskLocation TapSysPath { get; }
        DiskLocation SplitTunnelInstallerPath { get; }
        DiskLocation SplitTunnelSysPath { get; }
        DiskLocation WyUpdateExePath { get; }
        string DcoDeviceName { get; }
        DiskLocation DcoInfPathWin10 { get; }
        DiskLocation DcoSysPathWin10 { get; }
        DiskLocation DcoInfPathWin11 { get; }
        DiskLocation DcoSysPathWin11 { get; }

        /// <summary>
        /// The service wrapper that registers the engine as a Windows service.
        /// </summary>
        DiskLocation NssmPath { get; }

        /// <summary>
        /// The engine executable.
        /// </summary>
        DiskLocation XvpndPath { get; }
    }
}
