/*
 * Holds a DNS server list; an empty list, as in Dynamic, means DHCP-assigned.
 */
namespace BrabeZa.EngineUtils
{
	public class DnsServersConfig
	{
		public string[] DnsServers { get; set; }
		public static readonly DnsServersConfig Dynamic = new DnsServersConfig
		{
			DnsServers = new string[0]
		};
	}
}
