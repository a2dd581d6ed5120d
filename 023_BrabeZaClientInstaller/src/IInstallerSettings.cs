/*
 * Reports whether this is an OEM install; several driver installers disable themselves when it is.
 */
namespace BrabeZa.Client.Installer
{
	public interface IInstallerSettings
	{
		bool IsOem { get; }
	}
}
