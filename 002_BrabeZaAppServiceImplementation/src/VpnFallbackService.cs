/*
 * Forces the VPN service to disconnect and ends network locking. ForceDisconnect sends a plain
 * DisconnectRequest over gRPC, then records the connection end as LocalNetworkChanged, and finally
 * ends the network lock session.
 */
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation
{
    public class VpnFallbackService : IVpnFallbackService
    {
        private readonly INetworkLockService _networkLockService;
        private readonly ILogger<VpnFallbackService> _logger;
        private readonly IWindowsClientAdapter _clientAdapter;

        private readonly BrabeZa.VpnService.Grpc.VpnService.VpnServiceClient _vpnServiceClient;

        public VpnFallbackService(INetworkLockService networkLockService,
            ILogger<VpnFallbackService> logger,
            IVpnServiceClientFactory vpnServiceClientFactory,
            IWindowsClientAdapter clientAdapter)
        {
            _networkLockService = networkLockService;
            _logger = logger;
            _clientAdapter = clientAdapter;
            // Created once here and reused for every forced disconnect.
            _vpnServiceClient = vpnServiceClientFactory.GetClient();
        }

        public void ForceDisconnect()
        {
            _logger.LogWarning("Forcing Vpn Service to Disconnect and remove network locks");
            _vpnServiceClient.Disconnect(new DisconnectRequest());
            // SoldavelManager may be null here, so the diagnostics end record is skipped rather than
            // failing the forced disconnect.
            _clientAdapter.SoldavelManager?.ConnectionEnd(0, DisconnectReason.LocalNetworkChanged, string.Empty);
            // Ends the network lock session last, after the disconnect request has returned.
            _networkLockService.SessionEnd();
        }
    }
}
