/*
 * Holds an immutable pair of online flags. ServicesMonitor creates a new instance for each change
 * instead of changing an existing one.
 */
namespace BrabeZa.AppService.Implementation
{
	public class ServicesState
	{
		public ServicesState(bool isVpnServiceOnline, bool isSystemServiceOnline)
		{
			VpnServiceOnline = isVpnServiceOnline;
			SystemServiceOnline = isSystemServiceOnline;
		}

		public bool VpnServiceOnline { get; }

		public bool SystemServiceOnline { get; }
	}
}
