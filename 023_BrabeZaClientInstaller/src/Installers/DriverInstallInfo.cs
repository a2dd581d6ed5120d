/*
 * Immutable bundle of a device name with its inf and sys paths, handed to the driver installer.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Installer.Installers
{
	public class DriverInstallInfo
	{
		public string DeviceName { get; }

		public DiskLocation InfPath { get; }

		public DiskLocation SysPath { get; }

		public DriverInstallInfo(string deviceName, DiskLocation infPath, DiskLocation sysPath)
		{
			DeviceName = deviceName;
			InfPath = infPath;
			SysPath = sysPath;
		}
	}
}
