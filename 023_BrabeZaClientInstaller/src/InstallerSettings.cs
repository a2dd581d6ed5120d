/*
 * Holds the OEM flag fixed at construction; it cannot change afterwards.
 */
namespace BrabeZa.Client.Installer
{
	public class InstallerSettings : IInstallerSettings
	{
		public bool IsOem { get; }

		public InstallerSettings(bool isOem)
		{
			IsOem = isOem;
		}
	}
}
