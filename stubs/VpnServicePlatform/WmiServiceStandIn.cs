// Stand-in for WMI's network adapter objects (Win32_NetworkAdapter, behind IWmiService): the VPN product's virtual
// adapters, each riding on this machine's loopback interface (its Id), enabled and disabled in memory.
using System.Collections.Concurrent;
using System.Linq;
using System.Net.NetworkInformation;
using BrabeZa.Common.Management;
using BrabeZa.Common.Networking;

namespace BrabeZa.VpnService.Platform;

public class WmiServiceStandIn : IWmiService
{
    /// <summary>Adapter name and the Windows service (driver) behind it.</summary>
    private static readonly (string Name, string ServiceName)[] _adapters =
    {
        ("BrabeZa TUN Driver", "brabezatun"),
        ("BrabeZa TAP Adapter", "tapbrabeza"),
        ("OpenVPN Data Channel Offload for BrabeZa", "brabeza-ovpn-dco"),
        ("BrabeZa WireGuard Tunnel", "wireguard"),
    };

    private readonly ConcurrentDictionary<string, bool> _enabled = new();

    public INetworkAdapter GetNetworkAdapter(string name) =>
        _adapters.Any(a => a.Name == name) ? new Adapter(this, name) : null;

    public INetworkAdapter GetNetworkAdapterFromServiceName(string serviceName) =>
        _adapters.Where(a => a.ServiceName == serviceName).Select(a => new Adapter(this, a.Name)).FirstOrDefault();

    public bool IsEnabled(string name) => _enabled.TryGetValue(name, out var enabled) && enabled;

    private sealed class Adapter : INetworkAdapter
    {
        private readonly WmiServiceStandIn _owner;
        private readonly string _name;

        public Adapter(WmiServiceStandIn owner, string name)
        {
            _owner = owner;
            _name = name;
        }

        public string Id => NetworkInterface.GetAllNetworkInterfaces()
            .FirstOrDefault(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback)?.Id;

        public void Enable() => _owner._enabled[_name] = true;

        public void Disable() => _owner._enabled[_name] = false;

        public void Dispose()
        {
        }
    }
}
