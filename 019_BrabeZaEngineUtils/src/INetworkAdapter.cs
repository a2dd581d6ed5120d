/*
 * One network adapter: its WMI configuration, plus reading current and configured DNS servers and
 * writing them.
 */
using MissingLinq.Linq2Management.Model.CIMv2;

namespace BrabeZa.EngineUtils
{
	public interface INetworkAdapter
	{
		Win32NetworkAdapterConfiguration Data { get; }
		void SetDnsServerConfig(DnsServersConfig config);
		DnsServersConfig GetDnsServerConfig();
		string[] GetCurrentDnsServers();
	}
}
