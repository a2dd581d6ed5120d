/*
 * Turns off the packet-filter network lock through the system service over gRPC. SessionEnd asks
 * that service to remove every filter, logs the outcome both locally and to the diagnostics
 * service, and then clears IsActive.
 */
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;
using Google.Protobuf.WellKnownTypes;

using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace BrabeZa.AppService.Implementation.Services
{
    public class PkfNetworkLockService : IPkfNetworkLockService
    {
        private readonly ILogger<IPkfNetworkLockService> _logger;
        private readonly BrabeZa.SystemService.Grpc.SystemService.SystemServiceClient _systemServiceClient;
        private readonly IVpnDiagnosticsService _diagnosticsService;

        public PkfNetworkLockService(
            ILogger<IPkfNetworkLockService> logger,
            BrabeZa.SystemService.Grpc.SystemService.SystemServiceClient systemServiceClient,
            IVpnDiagnosticsService diagnosticsService)
        {
            _logger = logger;
            IsActive = false;
            _systemServiceClient = systemServiceClient;
            _diagnosticsService = diagnosticsService;
        }

        /// <summary>
        /// Starts false in the constructor and has a public setter; in this class only SessionEnd
        /// writes it back to false.
        /// </summary>
        public bool IsActive { get; set; }

        public bool SessionEnd()
        {
            var result = _systemServiceClient.PkfRemoveAllFilters(new Empty());
            _logger.LogInformation($"PKF NETWORK LOCK: Disabling. Result: {result.Success}");
            _diagnosticsService.Send(
                $"PKF NETWORK LOCK: Disabling. Result: {result.Success} Error code = {result.ErrorCode}", true);
            // Cleared whatever result.Success reported.
            IsActive = false;
            // Returns true even when filter removal failed; the real outcome appears only in the
            // logs and diagnostics.
            return true;
        }
    }
}
