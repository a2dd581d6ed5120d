/*
 * Represents a VPN adapter known only by its interface alias. Data is null and reading or writing
 * DNS settings throws, so only GetCurrentDnsServers works; it queries that alias's IPv4 DNS
 * servers through PowerShell.
 */
using BrabeZa.Utils;
using System;
using System.Linq;

namespace BrabeZa.EngineUtils
{
	public class InterfaceAlias : INetworkAdapter
	{
		private readonly string _vpnAdapterId;

		public InterfaceAlias(string vpnAdapterId)
		{
			_vpnAdapterId = vpnAdapterId;
		}

		public MissingLinq.Linq2Management.Model.CIMv2.Win32NetworkAdapterConfiguration Data => null;

		public void SetDnsServerConfig(DnsServersConfig config)
		{
			throw new NotSupportedException();
		}

		public DnsServersConfig GetDnsServerConfig()
		{
			throw new NotSupportedException();
		}

		public string[] GetCurrentDnsServers()
		{
			// Backticks are escaped first so the escapes added for quotes and dollars aren't
			// doubled; e.g. a"b becomes a`"b inside the quoted filter.
			var alias = (_vpnAdapterId ?? string.Empty).Replace("`", "``").Replace("\"", "`\"").Replace("$", "`$");
			var res = ShellTools.RunPs($"Get-DnsClientServerAddress -AddressFamily IPv4  | where InterfaceAlias -eq \"{alias}\" | select -ExpandProperty ServerAddresses");
			return res.StdOut.Split().Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
		}
	}
}
