/*
 * Holds the device names and disk locations of the drivers and helper tools the installer uses,
 * all set once in the constructor from the install directory a subclass passes in. Setters are
 * protected, so only this class and its subclasses assign them, while installers read them through
 * the environment interface. Each driver installer takes a device name plus its matching inf and
 * sys paths from here. DriverInstaller runs the tapinstall tool and SplitTunnelInstaller runs the
 * split tunnel installer from the paths kept here.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Installer.Environments
{
    public abstract class InstallerEnvironment : IInstallerEnvironment
    {
        public DiskLocation TapInstallPath { get; protected set; }

        public string PKFDeviceName { get; protected set; }

        public DiskLocation PKFInfPath { get; protected set; }

        public DiskLocation PKFSysPath { get; protected set; }
        
        public string WinTunDeviceName { get; protected set; }

        public DiskLocation WinTunInfPath { get; protected set; }

        public DiskLocation WinTunSysPath { get; protected set; }
        
        public string OldWinTunDeviceName { get; protected set; }

        public string TapDeviceName { get; protected set; }

        public DiskLocation TapInfPath { get; protected set; }

        public DiskLocation TapSysPath { get; protected set; }
        
        public DiskLocation SplitTunnelInstallerPath { get; protected set; }

        public DiskLocation SplitTunnelSysPath { get; protected set; }

        public DiskLocation WyUpdateExePath { get; protected set; }
        
		public string DcoDeviceName { get; protected set; }

		public DiskLocation DcoInfPathWin10 { get; protected set; }

		public DiskLocation DcoSysPathWin10 { get; protected set; }
		
		public DiskLocation DcoInfPathWin11 { get; protected set; }

		public DiskLocation DcoSysPathWin11 { get; protected set; }

        public DiskLocation NssmPath { get; protected set; }

        public DiskLocation XvpndPath { get; protected set; }
		
        /// <summary>
        /// Every path is derived from installDir, so the subclass alone decides the root folder,
        /// for example Program Files in the in-app environment.
        /// </summary>
        protected InstallerEnvironment(DiskLocation installDir)
        {
            // The tapinstall tool sits under the wintun folder, yet DriverInstaller runs it for
            // every driver it handles, including TAP and DCO.
            TapInstallPath = installDir.Combine(@"wintun\tapinstall", "tapinstall.exe");

            PKFDeviceName = "brabeza-pkf";
            PKFInfPath = installDir.Combine(@"pkf\driver", "brabeza-pkf.inf");
            PKFSysPath = installDir.Combine(@"pkf\driver", "brabeza-pkf.sys");
            
            WinTunDeviceName = "brabezatun";
            WinTunInfPath = installDir.Combine(@"wintun\driver", "brabeza-tun.inf");
            WinTunSysPath = installDir.Combine(@"wintun\driver", "brabeza-tun.sys");

            // Only a device name is kept for the older WinTun adapter, with no inf or sys path,
            // because OldWinTunInstaller only removes it and never installs it.
            OldWinTunDeviceName = "brabezawintun";

            TapDeviceName = "tapbrabeza";
            TapInfPath = installDir.Combine(@"tap\driver", "OemVista.inf");
            // The sys file name is built from the device name, so changing TapDeviceName also
            // changes the expected driver file, for example tapbrabeza.sys.
            TapSysPath = installDir.Combine(@"tap\driver", $"{TapDeviceName}.sys");

            SplitTunnelInstallerPath = installDir.Combine(@"splittunnel\install", "brabezadriverinstaller.exe");
            SplitTunnelSysPath = installDir.Combine(@"splittunnel\driver", "brabezasplittunnel.sys");        

            // Unlike the driver paths, the updater is placed directly in the install directory
            // with no subfolder.
            WyUpdateExePath = installDir.CombineFileName("BrabeZaUpdater.exe");            
            
            DcoDeviceName = "brabeza-ovpn-dco";
            // Both DCO builds share one device name; DcoInstaller picks the Win10 or Win11 inf and
            // sys pair at run time.
            DcoInfPathWin10 = installDir.Combine(@"dco\driver\win10", "brabeza-ovpn-dco.inf");
            DcoSysPathWin10 = installDir.Combine(@"dco\driver\win10", "brabeza-ovpn-dco.sys");
            DcoInfPathWin11 = installDir.Combine(@"dco\driver\win11", "brabeza-ovpn-dco.inf");
            DcoSysPathWin11 = installDir.Combine(@"dco\driver\win11", "brabeza-ovpn-dco.sys");

            // The service wrapper ships per architecture; the engine runs as the BrabeZaService service.
            NssmPath = installDir.Combine(System.Environment.Is64BitOperatingSystem ? @"bootstrap\amd64" : @"bootstrap\x86", "nssm.exe");
            XvpndPath = installDir.Combine("brabezad", "brabezad.exe");
        }
    }
}
