using System.Net;
using System.Net.NetworkInformation;

namespace BrabeZa.Common.Networking
{
    /// <summary>
    /// The network adapters the VPN uses: TUN (Lightway), TAP and DCO (OpenVPN), WG (WireGuard), and
    /// the internet adapter of the default route.
    /// </summary>
    public enum AdapterType
    {
        TUN,
        TAP,
        DCO,
        WG,
        Internet,
    }

    public interface INetworkHelperService
    {
        (string Primary, string Secondary) GetXvDnsServers(AdapterType adapterType);
        IPAddress GetInterfaceAddress(AdapterType adapterType);
        bool SetInterfaceMetric(AdapterType adapterType, uint metric);
        string GetAdapterId(AdapterType adapterType);
        string GetDefaultInterfaceId();
        string RefreshAdapterId(AdapterType adapterType);
        IPAddress GetDefaultInterfaceGatewayIP();
        NetworkInterface[] GetAllNetworkInterfaces(bool reloadInterface);
        bool AddRoute(string ip, string subnet, string gateway);
        bool DeleteRoute(string ip, string subnet, string gateway);

        /// <summary>
        /// Makes the socket send through the interface with that id (outside the VPN).
        /// </summary>
        bool BindSocket(int socket, string interfaceId);

        /// <summary>
        /// The socket's local address and port, or null.
        /// </summary>
        IPEndPoint GetLocalEndPoint(int socket);
    }

    /// <summary>
    /// A network adapter found through WMI; disposing releases the WMI objects.
    /// </summary>
    public interface INetworkAdapter : System.IDisposable
    {
        string Id { get; }
        void Enable();
        void Disable();
    }

    public interface IGatewayService
    {
        bool SetInternetAsDefaultGateway();
        bool ResetVpnGateway();
    }

    /// <summary>
    /// The IP helper calls of the system: routes, interface metrics, interfaces.
    /// </summary>
    public interface INetworkInteropService
    {
        RouteInformation GetLowestMetricRoute();
        MIB_IPFORWARDROW? GetLowestMetricDefaultRoute();
        bool AddRoute(RouteInformation route);
        bool DeleteRoute(RouteInformation route);
        bool SetMetricToInterface(uint interfaceIndex, uint metric);
        NetworkInterface[] GetAllNetworkInterfaces(bool reloadInterface);
    }

    public class RouteInformation
    {
        public RouteInformation(string destination, string mask, string gatewayIp, uint interfaceIndex, uint metric)
        {
            Destination = destination;
            Mask = mask;
            GatewayIp = IPAddress.Parse(gatewayIp);
            InterfaceIndex = interfaceIndex;
            Metric = metric;
        }

        public string Destination { get; }
        public string Mask { get; }
        public IPAddress GatewayIp { get; }
        public uint InterfaceIndex { get; }
        public uint Metric { get; }
    }

    /// <summary>
    /// A row of the IPv4 route table (iphlpapi MIB_IPFORWARDROW); addresses in network byte order.
    /// </summary>
    public struct MIB_IPFORWARDROW
    {
        public uint dwForwardDest;
        public uint dwForwardMask;
        public uint dwForwardPolicy;
        public uint dwForwardNextHop;
        public uint dwForwardIfIndex;
        public uint dwForwardType;
        public uint dwForwardProto;
        public uint dwForwardAge;
        public uint dwForwardNextHopAS;
        public uint dwForwardMetric1;
        public uint dwForwardMetric2;
        public uint dwForwardMetric3;
        public uint dwForwardMetric4;
        public uint dwForwardMetric5;
    }
}
