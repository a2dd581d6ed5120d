/*
 * Resolves the tunnel adapters (TUN, TAP and DCO by driver service name, WireGuard by adapter
 * name) to interface ids, and uses them to read DNS servers and IPv4 addresses, set interface
 * metrics and bind sockets. It also adds and deletes routes. Ids for the service-based types are
 * found through WMI and cached in fields: the constructor preloads them, and RefreshAdapterId
 * replaces them. Interface searches use the interop service's interface list and retry with a
 * reloaded list on a miss. The Internet type is served from the lowest-metric route instead of an
 * adapter id.
 */
namespace BrabeZa.Common.Networking
{
    using BrabeZa.Common.Management;
    using BrabeZa.Common.Shared;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;

    public class NetworkHelperService : INetworkHelperService
    {
        /// <summary>
        /// Driver service names used to find the TUN, TAP and DCO adapters through WMI. WireGuard
        /// is found by adapter name instead.
        /// </summary>
        private static readonly string _brabeZaTunServiceName = "brabezatun";
        private static readonly string _tapServiceName = "tapbrabeza";
        private static readonly string _dcoServiceName = "brabeza-ovpn-dco";
        private static readonly string _wgAdapterName = "BrabeZa WireGuard Tunnel";
        private readonly ILogger<NetworkHelperService> _logger;
        private readonly INetworkInteropService _networkInteropService;
        private readonly IWmiService _wmiService;
        /// <summary>
        /// Cached adapter ids. A null or blank value means not yet found, and the next GetAdapterId
        /// call queries WMI again.
        /// </summary>
        private string _tunAdapterId;
        private string _tapAdapterId;
        private string _dcoAdapterId;

        public NetworkHelperService(ILogger<NetworkHelperService> logger, INetworkInteropService networkInteropService, IWmiService wmiService)
        {
            _logger = logger;
            _networkInteropService = networkInteropService;
            _wmiService = wmiService;

            // Preload stops a missing adapter at startup from being logged as critical. A null id
            // is simply looked up again on later calls.
            _tunAdapterId = GetAdapterId(AdapterType.TUN, true);
            _tapAdapterId = GetAdapterId(AdapterType.TAP, true);
            _dcoAdapterId = GetAdapterId(AdapterType.DCO, true);

            _logger.LogDebug("Initialised adapter ids, tun: " + _tunAdapterId + ", tap: " + _tapAdapterId);
        }

        /// <summary>
        /// For Internet, returns a fixed primary address and an empty secondary. For other types,
        /// returns the first two DNS servers of the adapter's interface, but only while it is up.
        /// Example: an interface with one DNS address gives (that address, ""). Empty strings mean
        /// no server was found.
        /// </summary>
        public (string Primary, string Secondary) GetXvDnsServers(AdapterType adapterType)
        {
            string adapterId = GetAdapterId(adapterType);
            NetworkInterface netInterface = GetInterfaceByAdapterId(adapterId, true);

            if (adapterType == AdapterType.Internet)
            {
                return ("100.64.100.1", string.Empty);
            }

            if (netInterface != null && netInterface.OperationalStatus == OperationalStatus.Up)
            {
                var addresses = netInterface.GetIPProperties().DnsAddresses;
                // No DNS addresses falls through to the second error log and the empty pair.
                if (addresses.Count == 0)
                {
                    _logger.LogError("0 Addresses from interface id " + adapterId);
                }
                else if (addresses.Count == 1)
                {
                    return (addresses[0].ToString(), string.Empty);
                }
                else if (addresses.Count > 1)
                {
                    return (addresses[0].ToString(), addresses[1].ToString());
                }
            }

            _logger.LogError("No online interface with Id " + adapterId);
            return (string.Empty, string.Empty);
        }

        /// <summary>
        /// Returns IPAddress.None rather than null when no route, interface or IPv4 address is
        /// found.
        /// </summary>
        public System.Net.IPAddress GetInterfaceAddress(AdapterType adapterType)
        {
            NetworkInterface netInterface;

            if (adapterType == AdapterType.Internet)
            {
                // For Internet, the interface is the one carrying the lowest-metric route.
                var defaultRoute = _networkInteropService.GetLowestMetricRoute();
                if (defaultRoute == null)
                {
                    return System.Net.IPAddress.None;
                }

                netInterface = GetInterfaceByIndex(defaultRoute.InterfaceIndex, false);
            }
            else
            {
                string adapterId = GetAdapterId(adapterType);
                netInterface = GetInterfaceByAdapterId(adapterId, true);
            }

            if (netInterface == null)
            {
                return System.Net.IPAddress.None;
            }

            return GetIPv4Address(netInterface);
        }

        /// <summary>
        /// Applies the metric to the adapter's IPv4 interface index through interop. Returns false
        /// if the adapter id or its interface can't be found.
        /// </summary>
        public bool SetInterfaceMetric(AdapterType adapterType, uint metric)
        {
            string adapterId = GetAdapterId(adapterType);

            if (adapterId == null)
            {
                _logger.LogError("Failed to get adapter ID when setting metric");
                return false;
            }

            var netInterFace = GetInterfaceByAdapterId(adapterId, true);
            if (netInterFace == null)
            {
                _logger.LogError("Failed to get network interface when setting metric");
                return false;
            }

            int interfaceIndex = netInterFace.GetIPProperties().GetIPv4Properties().Index;

            _logger.LogDebug($"Setting interface metric to interface index: {interfaceIndex}");
            return _networkInteropService.SetMetricToInterface((uint)interfaceIndex, metric);
        }

        public string GetAdapterId(AdapterType adapterType)
        {
            // Public lookups pass preload false, so a WMI failure is logged as critical.
            return GetAdapterId(adapterType, false);
        }

        /// <summary>
        /// Returns the Id of the interface carrying the lowest-metric default route. Returns null
        /// when there is no such route or interface.
        /// </summary>
        public string GetDefaultInterfaceId()
        {
            var defaultRoute = _networkInteropService.GetLowestMetricDefaultRoute();

            if (defaultRoute == null)
            {
                _logger.LogDebug("GetDefaultInterfaceId failed");
                return null;
            }

            var gatewayInterface = GetInterfaceByIndex(defaultRoute.Value.dwForwardIfIndex, false);
            _logger.LogDebug("GetDefaultInterfaceId: result = " + gatewayInterface?.Id);
            return gatewayInterface?.Id;
        }

        /// <summary>
        /// Passing null as the existing id skips the cache so WMI is queried again. The result
        /// overwrites the cached field, even when it is null.
        /// </summary>
        public string RefreshAdapterId(AdapterType adapterType)
        {
            _logger.LogInformation("Refreshing adapter Id");

            switch (adapterType)
            {
                case AdapterType.TUN:
                    _tunAdapterId = GetNewAdapterIdForService(null, _brabeZaTunServiceName, false);
                    return _tunAdapterId;
                case AdapterType.TAP:
                    _tapAdapterId = GetNewAdapterIdForService(null, _tapServiceName, false);
                    return _tapAdapterId;
                case AdapterType.DCO:
                    _dcoAdapterId = GetNewAdapterIdForService(null, _dcoServiceName, false);
                    return _dcoAdapterId;
                case AdapterType.WG:
                    return GetAdapterIdForAdapterName(_wgAdapterName);
                default:
                    return null;
            }
        }

        public IPAddress GetDefaultInterfaceGatewayIP()
        {
            var defaultRoute = _networkInteropService.GetLowestMetricDefaultRoute();
            if (!defaultRoute.HasValue)
            {
                return null;
            }

            // dwForwardNextHop holds the address in network byte order, which is what
            // IPAddress(long) takes.
            uint interfaceAddressUint = defaultRoute.Value.dwForwardNextHop;

            return new IPAddress(interfaceAddressUint);
        }

        public NetworkInterface[] GetAllNetworkInterfaces(bool reloadInterface)
        {
            return _networkInteropService.GetAllNetworkInterfaces(reloadInterface);
        }

        /// <summary>
        /// For TUN, TAP and DCO, returns the cached id, or looks it up and stores it. WireGuard is
        /// looked up by name on every call and never cached. Any other type, Internet included,
        /// returns null.
        /// </summary>
        private string GetAdapterId(AdapterType adapterType, bool preload = false)
        {
            switch (adapterType)
            {
                case AdapterType.TUN:
                {
                    _tunAdapterId = GetNewAdapterIdForService(_tunAdapterId, _brabeZaTunServiceName, preload);
                    return _tunAdapterId;
                }

                case AdapterType.TAP:
                {
                    _tapAdapterId = GetNewAdapterIdForService(_tapAdapterId, _tapServiceName, preload);
                    return _tapAdapterId;
                }
                    
                case AdapterType.DCO:
                {
                    _dcoAdapterId = GetNewAdapterIdForService(_dcoAdapterId, _dcoServiceName, preload);
                    return _dcoAdapterId;
                }

                case AdapterType.WG:
                    {
                        return GetAdapterIdForAdapterName(_wgAdapterName);
                    }
                default:
                {
                    _logger.LogDebug("Adapter ID asked for unknown adapter type");
                    return null;
                }
            }
        }


        /// <summary>
        /// Adds a route through the gateway, on the interface of the default route.
        /// </summary>
        public bool AddRoute(string ip, string subnet, string gateway)
        {
            return _networkInteropService.AddRoute(CreateRoute(ip, subnet, gateway));
        }

        /// <summary>
        /// As in AddRoute, the interface index and metric come from the current lowest-metric
        /// route.
        /// </summary>
        public bool DeleteRoute(string ip, string subnet, string gateway)
        {
            return _networkInteropService.DeleteRoute(CreateRoute(ip, subnet, gateway));
        }

        /// <summary>
        /// Finds the interface by id in the current list (no reload) and binds the socket to its
        /// name and IPv4 index. The index is 0 if the interface has no IPv4 properties.
        /// </summary>
        public bool BindSocket(int socket, string interfaceId)
        {
            var netInterface = GetAllNetworkInterfaces(false)?.FirstOrDefault(x => x.Id == interfaceId);
            if (netInterface == null)
            {
                _logger.LogError($"BindSocket: no interface with id {interfaceId}");
                return false;
            }

            var index = netInterface.GetIPProperties().GetIPv4Properties()?.Index ?? 0;
            return SocketInterop.BindToInterface(socket, index, netInterface.Name);
        }

        public IPEndPoint GetLocalEndPoint(int socket)
        {
            return SocketInterop.GetLocalEndPoint(socket);
        }

        /// <summary>
        /// With no lowest-metric route, the interface index and metric both fall back to 0.
        /// </summary>
        private RouteInformation CreateRoute(string ip, string subnet, string gateway)
        {
            var defaultRoute = _networkInteropService.GetLowestMetricRoute();
            return new RouteInformation(ip, subnet, gateway, defaultRoute?.InterfaceIndex ?? 0, defaultRoute?.Metric ?? 0);
        }

        /// <summary>
        /// A non-blank existing id is returned without any WMI query. The using disposes the
        /// lookup, and with it its WMI collection, after Id is read. A lookup that throws yields
        /// null, logged as critical only when not preloading.
        /// </summary>
        private string GetNewAdapterIdForService(string existingAdapterId, string serviceName, bool preload)
        {
            if (!string.IsNullOrWhiteSpace(existingAdapterId))
            {
                return existingAdapterId;
            }

            try
            {
                using var lookup = _wmiService.GetNetworkAdapterFromServiceName(serviceName);
                var result = lookup?.Id;
                _logger.LogDebug("Got adapter id: " + result);
                return result;
            }
            catch (Exception e)
            {
                if (!preload)
                {
                    _logger.LogCritical(e, $"GetAdapterId: Couldn't find the adapter for service {serviceName}");
                }
            }

            _logger.LogDebug("Returning null adapter id!");
            return null;
        }

        /// <summary>
        /// Unlike the service-name lookup, a failure here is logged as critical on every call.
        /// </summary>
        private string GetAdapterIdForAdapterName(string adapterName)
        {
            try
            {
                using var lookup = _wmiService.GetNetworkAdapter(adapterName);
                var result = lookup?.Id;
                _logger.LogDebug("Got adapter id: " + result);
                return result;
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, $"GetAdapterId: Couldn't find the adapter for service {adapterName}");
            }

            _logger.LogDebug("Returning null adapter id!");
            return null;
        }

        /// <summary>
        /// Matches an IPv4-capable interface by its IPv4 index. On a miss against the current list,
        /// retries once with a reloaded list. When a reload was already requested, it does not
        /// retry.
        /// </summary>
        private NetworkInterface GetInterfaceByIndex(uint index, bool reloadInterfaces)
        {
            var networkInterfaces = GetAllNetworkInterfaces(reloadInterfaces);
            var result = networkInterfaces?.FirstOrDefault(x => x.Supports(NetworkInterfaceComponent.IPv4) && x.GetIPProperties().GetIPv4Properties()?.Index == index);

            if (result == null && !reloadInterfaces)
            {
                networkInterfaces = GetAllNetworkInterfaces(true);
                result = networkInterfaces?.FirstOrDefault(x => x.Supports(NetworkInterfaceComponent.IPv4) && x.GetIPProperties().GetIPv4Properties()?.Index == index);
            }

            return result;
        }

        /// <summary>
        /// Same search-then-reload pattern as GetInterfaceByIndex, matching on interface Id.
        /// </summary>
        private NetworkInterface GetInterfaceByAdapterId(string adapterId, bool reloadInterfaces)
        {
            var networkInterfaces = GetAllNetworkInterfaces(reloadInterfaces);
            var result = networkInterfaces?.FirstOrDefault(x => x.Id == adapterId);

            if (result == null && !reloadInterfaces)
            {
                networkInterfaces = GetAllNetworkInterfaces(true);
                result = networkInterfaces?.FirstOrDefault(x => x.Id == adapterId);
            }

            return result;
        }

        /// <summary>
        /// Returns the first IPv4 unicast address in listing order, skipping IPv6 ones, or
        /// IPAddress.None if there is none.
        /// </summary>
        private IPAddress GetIPv4Address(NetworkInterface networkInterface)
        {
            foreach (var unicast in networkInterface.GetIPProperties().UnicastAddresses)
            {
                if (unicast.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    return unicast.Address;
                }
            }

            return System.Net.IPAddress.None;
        }
    }
}
