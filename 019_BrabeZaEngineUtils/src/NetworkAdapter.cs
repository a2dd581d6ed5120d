/*
 * Wraps one WMI adapter configuration and reads or writes its IPv4 DNS servers. Current servers
 * come from the .NET NetworkInterface whose Id equals the configuration GUID. Configured servers
 * come from the registry NameServer value, and changes go through netsh by interface index.
 * GetDnsServerConfig and SetDnsServerConfig round-trip: an empty list means DHCP on both sides.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Common.Logging;
using BrabeZa.Utils;
using MissingLinq.Linq2Management.Model.CIMv2;

namespace BrabeZa.EngineUtils
{
	public class NetworkAdapter : INetworkAdapter
	{
		private static readonly ILog Log = LogManager.GetLogger<NetworkAdapter>();

		public NetworkAdapter(Win32NetworkAdapterConfiguration data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			Data = data;
			InterfaceIndex = Data.InterfaceIndex;
		}

		public Win32NetworkAdapterConfiguration Data { get; private set; }

		public uint InterfaceIndex { get; private set; }

		public string[] GetCurrentDnsServers()
		{
			var iface = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(x => x.Id == Data.SettingID);

			if (iface != null)
			{
				var dnsAddresses = iface.GetIPProperties().DnsAddresses;

				if (dnsAddresses != null)
				{
					return dnsAddresses.Select(x => x.ToString()).ToArray();
				}
			}

			// Reached when no interface has this GUID or it reports no DNS list.
			throw new ApplicationException("Unable to retreive the DNS Servers for the given adapters");
		}

		public DnsServersConfig GetDnsServerConfig()
		{
			var path = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\{0}".Fmt(Data.SettingID);
			var dnsServers = (string)Registry.GetValue(path, "NameServer", null);
			Log.Debug(h => h.Invoke("GetDnsServerConfig: [IF {2}]Read NameServer value at {0}: {1}", path, dnsServers, InterfaceIndex));

			// An absent or empty value means dynamically assigned servers, mapped to the shared
			// Dynamic instance.
			if (dnsServers.IsNullOrEmpty())
			{
				return DnsServersConfig.Dynamic;
			}
			else
			{
				var ips = dnsServers.ToString().Split(',').Where(x =>
				{
					var valid = IPAddress.TryParse(x, out _);
					if (!valid)
					{
						Log.Warn(h => h.Invoke("GetDnsServerConfig: [IF {1}]Failed to parse DNS address: {0}", x, InterfaceIndex));
					}
					return valid;
				});

				return new DnsServersConfig { DnsServers = ips.ToArray() };
			}
		}

		public void SetDnsServerConfig(DnsServersConfig config)
		{
			try
			{
				if (config == null || config.DnsServers == null)
				{
					throw new ArgumentNullException("dnsServers");
				}
				// An empty list switches the adapter back to DHCP-provided DNS servers.
				if (config.DnsServers.Length == 0)
					ShellTools.RunNetsh($"interface ipv4 set dnsservers name={InterfaceIndex} dhcp validate=no");
				else
				{
					// The first server replaces the static list and the rest are appended in
					// order; IPAddress.Parse throws on a malformed entry, which the catch below
					// wraps.
					ShellTools.RunNetsh($"interface ipv4 set dnsservers name={InterfaceIndex} static address={IPAddress.Parse(config.DnsServers[0])} validate=no");

					for (int i = 1; i < config.DnsServers.Length; i++)
					{
						ShellTools.RunNetsh($"interface ipv4 add dnsservers name={InterfaceIndex} address={IPAddress.Parse(config.DnsServers[i])} validate=no");
					}
				}
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException("Failed to change DNS adapter order.", ex);
			}
		}
	}
}
