/*
 * Keeps network traffic blocked except for exceptions that are added and removed as a VPN session
 * goes through its stages, by calling the system service over gRPC and keeping the returned filter
 * handles. The expected order is SessionStart, then ConnectionAttemptStart, then
 * ConnectionAttemptFail or ConnectionAttemptSuccess, then ConnectionEnd, and finally SessionEnd,
 * which drops all filters and resets the tracked handles. Server exceptions, the tunnel exception
 * and added LAN routes are each tracked so that a failed attempt or an ended connection can undo
 * only its own parts. In parallel, socket events from the client library bind sockets created
 * while no usable tunnel exists to the default interface and give each one a source-address
 * exception. That exception is kept per socket descriptor and removed when the socket closes. The
 * connection state that decides this comes from the VPN event sink.
 */
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Networking;
using BrabeZa.SystemService.Grpc;
using BrabeZa.VpnService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using Xc;
using ConnectionState = BrabeZa.VpnService.Grpc.ConnectionState;
using AdapterType = BrabeZa.Common.Networking.AdapterType;
using VpnProtocol = Xc.VpnProtocol;

namespace BrabeZa.AppService.Implementation.Services
{
    public class NetworkLockService : INetworkLockService
    {
        private readonly INetworkHelperService _networkHelperService;
        private readonly ILogger<INetworkLockService> _logger;
        private readonly SystemService.Grpc.SystemService.SystemServiceClient _systemServiceClient;
        /// <summary>
        /// Socket descriptor to source-exception handle. An entry is added only when
        /// AllowSpecificSource succeeds, is removed only when RemoveFilter succeeds, and SessionEnd
        /// clears the whole map.
        /// </summary>
        private readonly Dictionary<int, int> _fdFilterMap = new Dictionary<int, int>();
        /// <summary>
        /// Set only by the event sink handler, so it stays null until the first state event.
        /// ClientPostSocketCreate treats null the same as Disconnected.
        /// </summary>
        private ConnectionState _connectionState;
        /// <summary>
        /// Handles from ConnectionAttemptStart. ConnectionAttemptFail empties the list
        /// (ConnectionEnd calls it), and so does SessionEnd.
        /// </summary>
        private List<int> _allowIpFilters = new List<int>();
        /// <summary>
        /// Null means no tunnel exception is recorded. ConnectionEnd then sends handle 0 to
        /// RemoveFilters.
        /// </summary>
        private int? _allowTunnelFilter = null;
        /// <summary>
        /// Written by ConnectionAttemptStart and ConnectionAttemptSuccess. Read on every socket
        /// creation to look up the adapter id, so it reflects whichever of those calls ran last.
        /// </summary>
        private AdapterType _currentConnectionAdapterType = AdapterType.Internet;
        /// <summary>
        /// Holds only routes that AddRoute reported as successful, so DeleteAddedRoutes replays
        /// exactly those requests.
        /// </summary>
        private List<RouteRequest> _addedRoutes = new List<RouteRequest>();

        public static readonly IpSubnet[] LanSubnets = new IpSubnet[]
        {
            new IpSubnet() { Ip = "10.0.0.0", Subnet = "255.0.0.0" },
            new IpSubnet() { Ip = "172.16.0.0", Subnet = "255.240.0.0" },
            new IpSubnet() { Ip = "192.168.0.0", Subnet = "255.255.0.0" },
            new IpSubnet() { Ip = "169.254.0.0", Subnet = "255.255.0.0" },
            new IpSubnet() { Ip = "224.0.0.0", Subnet = "255.255.255.0" },
        };

        public NetworkLockService(IVpnServiceEventSink eventSink,
                                  IXcClientManager clientManager,
                                  ISystemServiceClientFactory systemServiceClientFactory,
                                  INetworkHelperService networkHelperService,
                                  ILogger<INetworkLockService> logger)
        {
            // The client is used only to subscribe to its socket events below.
            var client = clientManager.GetClient();
            _networkHelperService = networkHelperService;
            _logger = logger;
            _systemServiceClient = systemServiceClientFactory.GetClient();

            //NOTE: Make sure you only register for these events once.

            client.PostSocketCreate += ClientPostSocketCreate;
            client.PreSocketClose += ClientOnPreSocketClose;

            eventSink.VpnConnectionStateChanged += (reply) => _connectionState = reply.State;
        }

        /// <summary>
        /// True only while the last SessionStart returned error code 0. SessionEnd resets it.
        /// </summary>
        public bool IsActive { get; private set; }

        public bool SessionStart()
        {
            var result = _systemServiceClient.ClearAndBlockAll(new Empty());
            _logger.LogInformation($"NETWORKLOCK: Adding BlockAll filter. Handle: {result.FilterHandle}");
            // Success is judged by the error code alone, not by the handle that is logged.
            IsActive = result.ErrorCode == 0;
            return IsActive;
        }

        public bool ConnectionAttemptStart(List<IVpnEndpoint> vpnEndpoints)
        {
            var success = true;
            foreach (var vpnEndpoint in vpnEndpoints)
            {
                // Overwritten for each endpoint, so the last endpoint decides. For example,
                // endpoints [OpenVpnUdp, then a protocol not in the TUN list] leave Internet.
                _currentConnectionAdapterType = ProtocolAdapterMapping.ProtocolToAdapterType(vpnEndpoint.Protocol);
                var result = _systemServiceClient.AllowSpecificIp(new AllowSpecificIpRequest() { Ip = vpnEndpoint.IP });
                _logger.LogInformation($"NETWORKLOCK: Adding AllowSpecificIp filter to allow traffic to {vpnEndpoint.IP}. Handle: {result.FilterHandle}");
                // Every server exception of the attempt is tracked, so a fail or end removes them all.
                _allowIpFilters.Add(result.FilterHandle);
                // The loop keeps going after a failure so every endpoint still gets its request.
                // The result is true only if every error code was 0, and an empty list returns
                // true.
                success &= result.ErrorCode == 0;
            }
            return success;
        }

        public bool ConnectionAttemptFail()
        {
            // With no attempt active there is nothing to remove.
            if (_allowIpFilters.Count == 0)
            {
                return true;
            }
            var request = new RemoveFiltersRequest();
            // All tracked server exceptions go in one RemoveFilters call rather than one call per
            // handle.
            request.FilterHandles.AddRange(_allowIpFilters);
            var result = _systemServiceClient.RemoveFilters(request);
            _logger.LogInformation($"ConnectionAttemptEnd: Connection failed, let's remove the AllowSpecificIp filters for handles {string.Join(",", _allowIpFilters)}. Result: {result.Success}");
            // The list is cleared whatever the result, so a later call does not resend these
            // handles.
            _allowIpFilters.Clear();
            return result.Success;
        }

        /// <summary>
        /// Maps the protocol to an adapter type, looks up that adapter's id, and asks for a tunnel
        /// exception. The return value depends only on whether a non-zero handle came back.
        /// </summary>
        public bool ConnectionAttemptSuccess(VpnProtocol endpointProtocol)
        {
            _currentConnectionAdapterType = ProtocolAdapterMapping.ProtocolToAdapterType(endpointProtocol);
            var adapterId = _networkHelperService.GetAdapterId(_currentConnectionAdapterType);
            var result = _systemServiceClient.AllowTunnel(new AllowTunnelRequest() { AdapterId = adapterId });

            // A zero handle together with this exact error code is the only case that leads to
            // refreshing the adapter id and retrying once. Other failures go straight to the
            // result below.
            if (result.FilterHandle == 0 && result.ErrorCode == 680001540)
            {
                adapterId = _networkHelperService.RefreshAdapterId(_currentConnectionAdapterType);
                _logger.LogInformation("Retrying with fresh adapter id " + adapterId);
                result = _systemServiceClient.AllowTunnel(new AllowTunnelRequest() { AdapterId = adapterId });
                if (result.FilterHandle == 0 && result.ErrorCode == 680001540)
                {
                    _logger.LogCritical($"ConnectionAttemptSuccess: Fail to allow traffic to adapter {adapterId}. Handle: {result.FilterHandle}");
                    _allowTunnelFilter = result.FilterHandle;
                }
            }

            _logger.LogInformation($"ConnectionAttemptSuccess: Adding AllowTunnel filter to allow traffic to adapter {adapterId}. Handle: {result.FilterHandle}");
            _allowTunnelFilter = result.FilterHandle;
            return result.FilterHandle != 0;
        }

        /// <summary>
        /// The two DNS handles are only logged, not stored. BlockXvDns takes no handles to undo
        /// them.
        /// </summary>
        public bool AllowXvDns(VpnProtocol endpointProtocol)
        {
            var adapterType = ProtocolAdapterMapping.ProtocolToAdapterType(endpointProtocol);
            var result = _systemServiceClient.AllowXvDns(new AllowXvDnsRequest { AdapterType = adapterType.ToGrpcAdapterType() });
            _logger.LogInformation($"NETWORKLOCK: Allowing XV DNS on {adapterType}. Handles: {result.DnsFilter1}, {result.DnsFilter2}");
            return result.ErrorCode == 0;
        }

        public bool BlockXvDns()
        {
            var result = _systemServiceClient.BlockXvDns(new Empty());
            _logger.LogInformation($"NETWORKLOCK: Removing XV DNS exceptions. Result: {result.Success}");
            return result.Success;
        }

        public bool BlockAllDns()
        {
            var result = _systemServiceClient.BlockAllDns(new Empty());
            _logger.LogInformation($"NETWORKLOCK: Adding BlockAllDns filter. Handle: {result.FilterHandle}");
            // Like SessionStart, success is read from the error code, not the handle.
            return result.ErrorCode == 0;
        }

        /// <summary>
        /// Order matters. Attempt exceptions are removed first, with their result ignored, then the
        /// tunnel exception, then LAN routes. Only the tunnel removal decides the return value.
        /// </summary>
        public bool ConnectionEnd()
        {
            ConnectionAttemptFail();
            // GetValueOrDefault turns a missing tunnel handle into 0.
            var result = _systemServiceClient.RemoveFilters(new RemoveFiltersRequest() { FilterHandles = { _allowTunnelFilter.GetValueOrDefault() } });
            _allowTunnelFilter = null;
            _logger.LogInformation("ConnectionEnd: Removed tunnel.");
            DeleteAddedRoutes();
            return result.Success;
        }

        /// <summary>
        /// No handle is kept and the result is ignored, so no method here removes this subnet
        /// exception on its own.
        /// </summary>
        public void UnblockLocalLan()
        {
            var request = new AllowSubnetRequest();
            request.IpSubnets.AddRange(LanSubnets);
            _systemServiceClient.AllowSubnet(request);
        }

        /// <summary>
        /// Local tracking is reset whatever RemoveAllFilters returns, so the handles from before
        /// are gone even if that call failed.
        /// </summary>
        public void SessionEnd()
        {
            var result = _systemServiceClient.RemoveAllFilters(new Empty());
            _logger.LogInformation($"SessionEnd: Session ended. Removing all filters. Result: {result.Success}");
            IsActive = false;
            _allowIpFilters.Clear();
            _allowTunnelFilter = null;
            _fdFilterMap.Clear();
        }

        /// <summary>
        /// Routes each LAN subnet through the default gateway. If the gateway lookup fails, no
        /// routes are added. A failure on one subnet is logged and the loop moves on to the rest.
        /// </summary>
        public void AddLanRoutes()
        {
            var result = _systemServiceClient.GetDefaultGatewayIP(new Empty());
            if (!result.Success)
            {
                _logger.LogError("Failed to get gateway IP for adding lan routes!");
                return;
            }

            foreach (var iPaddress in LanSubnets)
            {
                var request = new RouteRequest()
                {
                    Route = iPaddress,
                    Gateway = result.GatewayIp,
                };
                var routeResult = _systemServiceClient.AddRoute(request);
                if (routeResult.Success)
                {
                    _addedRoutes.Add(request);
                }
                else
                {
                    _logger.LogError("Failed to add LAN route for IP range: " + iPaddress.Ip);
                }
            }
        }

        private void DeleteAddedRoutes()
        {
            // Routes are deleted one by one, and a failed delete is logged without stopping the
            // rest.
            foreach (var route in _addedRoutes)
            {
                var result = _systemServiceClient.DeleteRoute(route);
                if (!result.Success)
                {
                    _logger.LogError("Failed to remove added LAN route: " + route.Route.Ip);
                }
            }
        }

        /// <summary>
        /// Runs before the client closes a socket. Only sockets that got a source exception have a
        /// map entry. A failed removal keeps the entry, and exceptions are caught so none reach the
        /// client's close path.
        /// </summary>
        private void ClientOnPreSocketClose(SocketCloseArgs obj)
        {
            try
            {
                // Try to look up the corresponding filter handle
                if (_fdFilterMap.ContainsKey(obj.Socket))
                {
                    var result = _systemServiceClient.RemoveFilter(new RemoveFilterRequest { FilterHandle = _fdFilterMap[obj.Socket] });
                    if (result.ErrorCode == 0)
                    {
                        _logger.LogInformation("ClientOnPreSocketClose: successfully removed firewall exception for file descriptor = " + obj.Socket);
                        _fdFilterMap.Remove(obj.Socket);
                    }
                    else
                    {
                        _logger.LogError("ClientOnPreSocketClose: failed to remove firewall exception for file descriptor = " + obj.Socket);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"ClientOnPreSocketClose: Fatal error");
            }
        }

        /// <summary>
        /// Runs after the client creates a socket. It returns early while disconnected, and also
        /// when the socket can use the tunnel. Otherwise it binds the socket to the default
        /// interface, reads back the local address and port, and asks for a firewall exception for
        /// that source.
        /// </summary>
        private void ClientPostSocketCreate(SocketCreateArgs obj)
        {
            try
            {
                // With no state yet, or while Disconnected, the socket is neither bound nor given
                // an exception.
                if (_connectionState == null || _connectionState.Status == ConnectionState.Types.Status.Disconnected)
                {
                    return;
                }

                _logger.LogDebug($"ClientPostSocketCreate: entered with file descriptor = {obj.Socket}, socketType = {obj.SocketType}");

                // The adapter id is looked up per socket, so it follows the latest
                // _currentConnectionAdapterType.
                var adapterId = _networkHelperService.GetAdapterId(_currentConnectionAdapterType);

                // A socket the library does not mark as outside-VPN can use the tunnel only when
                // connected and when the adapter id is known. Every other socket is bound to the
                // default interface and given its own exception.
                if (obj.SocketType != SocketType.OutsideVPN &&
                    !string.IsNullOrWhiteSpace(adapterId) &&
                    _connectionState?.Status == ConnectionState.Types.Status.Connected)
                {
                    _logger.LogDebug("ClientPostSocketCreate: Binding inside VPN");
                    return;
                }

                _logger.LogDebug("ClientPostSocketCreate: Binding outside VPN");
                var interfaceId = _networkHelperService.GetDefaultInterfaceId();
                // Binding comes first because the source address and port used for the exception
                // exist only once the socket is bound.
                var result = _networkHelperService.BindSocket(obj.Socket, interfaceId);

                var localEndpoint = _networkHelperService.GetLocalEndPoint(obj.Socket);
                // If the bind failed or there is no local endpoint, no exception is requested and
                // nothing is stored in the map.
                if (!result || localEndpoint == null)
                {
                    _logger.LogError($"ClientPostSocketCreate: Socket bind result = {result}");
                    _logger.LogError($"ClientPostSocketCreate: Local endpoint = {localEndpoint}");
                    return;
                }

                _logger.LogInformation($"ClientPostSocketCreate: Socket bind result = {result} Local endpoint = {localEndpoint}");

                var filterWhitelistResult = _systemServiceClient.AllowSpecificSource(new AllowSpecificSourceRequest()
                {
                    SourceIp = localEndpoint.Address.ToString(),
                    SourcePort = (uint)localEndpoint.Port,
                });

                if (filterWhitelistResult.ErrorCode == 0)
                {
                    // The indexer overwrites any older handle stored under the same descriptor.
                    _fdFilterMap[obj.Socket] = filterWhitelistResult.FilterHandle;
                    _logger.LogInformation($"ClientPostSocketCreate: Successfully added firewall exception for file descriptor = {obj.Socket}");
                    return;
                }

                _logger.LogError($"ClientPostSocketCreate: Failed to add firewall exception for file descriptor = {obj.Socket}");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"ClientPostSocketCreate: Fatal error");
            }
        }
    }
}
