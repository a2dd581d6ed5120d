/*
 * Installer environment whose driver and tool paths all resolve under Program Files.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Client.Installer.Environments
{
	public class InAppInstallerEnvironment : InstallerEnvironment
	{
		public InAppInstallerEnvironment() : base(new DiskLocation(DiskArea.ProgramFiles))
		{
		}
	}
}
