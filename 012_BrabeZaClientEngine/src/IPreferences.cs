/*
 * Read-only settings: proxy auto-detection, protocol, launch on startup, autoconnect and DnsByVpn.
 */
namespace BrabeZa.Client.Engine
{
	public interface IPreferences
	{
		bool AutoDetectProxy { get; }
		VpnProtocol Protocol { get; }
		bool LaunchOnStartup { get; }
		bool Autoconnect { get; }
		bool DnsByVpn { get; }
	}
}
