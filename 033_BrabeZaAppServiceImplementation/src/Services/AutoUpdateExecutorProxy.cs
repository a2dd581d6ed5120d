/*
 * Forwards an update request to the system service over gRPC. The base URL comes from an update
 * URI provider, not from the caller.
 */
using BrabeZa.SystemService.Grpc;
using Grpc.Core;
using KAPE.Updater.Interfaces;

namespace BrabeZa.AppService.Implementation.Services
{
    class AutoUpdateExecutorProxy : IUpdateExecutor
    {
        private readonly SystemService.Grpc.SystemService.SystemServiceClient _systemService;
        private readonly IUpdateUriProvider _uriProvider;

        public AutoUpdateExecutorProxy(SystemService.Grpc.SystemService.SystemServiceClient systemService,
            IUpdateUriProvider uriProvider)
        {
            _systemService = systemService;
            _uriProvider = uriProvider;
        }
        
        public void PerformUpdate(bool foregroundUpdate, string autoUpdateBaseUrl = "")
        {
            // The argument is always replaced by the provider's URI, which becomes empty when the
            // provider returns null.
            autoUpdateBaseUrl = _uriProvider.Provide()?.ToString() ?? string.Empty;
            
            var request = new PerformUpdateRequest
            {
                ForegroundUpdate = foregroundUpdate,
                AutoUpdateBaseUrl = autoUpdateBaseUrl
            };

            // A blocking gRPC call whose reply is discarded. An RpcException raised by the call
            // passes straight to the caller of PerformUpdate.
            _systemService.PerformUpdate(request);
        }

        public void Start()
        {
        }
    }
}
