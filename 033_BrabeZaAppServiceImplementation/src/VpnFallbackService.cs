/*
 * Forces the VPN to disconnect. It first sends a Disconnect request over gRPC, then records the
 * connection end and session end through the client adapter's SoldavelManager, and can optionally
 * end the network lock session. The gRPC client is fetched once from the factory in the
 * constructor and reused for every call.
 */
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation
{
	public class VpnFallbackService : IVpnFallbackService
	{
		private readonly INetworkLockService _networkLockService;
		private readonly ILogger<VpnFallbackService> _logger;
		private readonly IWindowsClientAdapter _clientAdapter;
		private readonly BrabeZa.VpnService.Grpc.VpnService.VpnServiceClient _vpnServiceClient;

		public VpnFallbackService(
			INetworkLockService networkLockService,
			ILogger<VpnFallbackService> logger,
			IVpnServiceClientFactory vpnServiceClientFactory,
			IWindowsClientAdapter clientAdapter)
		{
			_networkLockService = networkLockService;
			_logger = logger;
			_clientAdapter = clientAdapter;
			_vpnServiceClient = vpnServiceClientFactory.GetClient();
		}

		public void ForceDisconnect(bool clearNetworkLock)
		{
			_logger.LogWarning("Forcing Vpn Service to Disconnect and remove network locks");
			// The disconnect is requested first. If this call throws, no end events are recorded
			// and the network lock service is not called.
			_vpnServiceClient.Disconnect(new DisconnectRequest());
			// SoldavelManager may be null, in which case no connection or session end is recorded.
			_clientAdapter.SoldavelManager?.ConnectionEnd(0, Xc.Soldavel.DisconnectReason.USER, string.Empty);
			_clientAdapter.SoldavelManager?.SessionEnd(0);
			// When the flag is false, the network lock service is not told that the session ended.
			if (clearNetworkLock)
			{
				_networkLockService.SessionEnd();
			}
		}
	}
}
