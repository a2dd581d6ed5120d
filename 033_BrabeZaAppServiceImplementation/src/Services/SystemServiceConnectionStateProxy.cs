/*
 * Combines the app's connection state, the Xc endpoint and the VPN manager's state into one
 * ConnectionStateRequest. It sends that request to the System Service over gRPC and logs a warning
 * when the reply reports no success.
 */
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;
using ConnectionStateRequest = BrabeZa.SystemService.Grpc.ConnectionStateRequest;

namespace BrabeZa.AppService.Implementation.Services
{
    /// <summary>
    /// Tells the System Service whether a tunnel is up, over which protocol and to which server.
    /// </summary>
    public class SystemServiceConnectionStateProxy : ISystemServiceConnectionStateProxy
    {
        private readonly ILogger<SystemServiceConnectionStateProxy> _logger;
        private readonly ISystemServiceClientFactory _systemServiceClientFactory;

        public SystemServiceConnectionStateProxy(ILogger<SystemServiceConnectionStateProxy> logger, ISystemServiceClientFactory systemServiceClientFactory)
        {
            _logger = logger;
            _systemServiceClientFactory = systemServiceClientFactory;
        }

        public async Task ConnectionStateChanged(ConnectionState connectionState, Xc.IVpnEndpoint connectedEndpoint, ManagerState managerState)
        {
            // Both states must agree: a Connected status while the manager is in any other state
            // is reported as disconnected.
            var connected = connectionState.Status == ConnectionState.Types.Status.Connected && managerState == ManagerState.Connected;
            // When not connected, or when the endpoint is null, the protocol is None and the
            // endpoint IP is empty.
            var request = new ConnectionStateRequest
            {
                Connected = connected,
                ConnectedProtocol = connected ? ToConnectedProtocol(connectedEndpoint?.Protocol) : ConnectedProtocol.None,
                EndpointIp = connected ? connectedEndpoint?.IP ?? string.Empty : string.Empty
            };

            // Errors from the call itself are not caught here and reach the caller.
            var result = await _systemServiceClientFactory.GetClient().SetConnectionStateAsync(request);
            if (!result.Success)
            {
                // Only the status is logged; the protocol and endpoint are left out.
                _logger.LogWarning("System Service did not take connection state {Status}", connectionState.Status);
            }
        }

        /// <summary>
        /// Protocols not listed here, and a null protocol, map to None.
        /// </summary>
        private static ConnectedProtocol ToConnectedProtocol(Xc.VpnProtocol? protocol) => protocol switch
        {
            Xc.VpnProtocol.HeliumUdp => ConnectedProtocol.LightwayUdp,
            Xc.VpnProtocol.HeliumTcp => ConnectedProtocol.LightwayTcp,
            Xc.VpnProtocol.OpenVpnUdp => ConnectedProtocol.OpenvpnUdp,
            Xc.VpnProtocol.OpenVpnTcp => ConnectedProtocol.OpenvpnTcp,
            Xc.VpnProtocol.WireGuard => ConnectedProtocol.WireGuard,
            _ => ConnectedProtocol.None
        };
    }
}
