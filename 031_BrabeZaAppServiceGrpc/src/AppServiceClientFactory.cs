/*
 * Hands out gRPC clients for the app service by delegating everything to one generic
 * ServiceClientFactory, built once in the constructor from the injected disk I/O, port, channel
 * and credential dependencies. Both GetClient overloads request ServiceType.App with 5 as the last
 * argument, and IsClientReady simply reports the inner factory's state.
 */
#region

using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using Grpc.Core;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

#endregion

namespace BrabeZa.AppService.Grpc
{
    [PublicAPI]
    public class AppServiceClientFactory : IAppServiceClientFactory
    {
        private readonly ServiceClientFactory<AppService.AppServiceClient> _clientFactory;

        public AppServiceClientFactory(IDiskIOService diskIoService,
            IServerPortHelper serverPortHelper,
            IGrpcChannelFactory grpcChannelFactory,
            IGrpcCredentialProvider grpcCredentialProvider,
            ILogger<AppService.AppServiceClient> logger)
        {
            _clientFactory = new ServiceClientFactory<AppService.AppServiceClient>(serverPortHelper, diskIoService,
                grpcChannelFactory, grpcCredentialProvider, logger);
        }


        public bool IsClientReady => _clientFactory.IsClientReady;

        public AppService.AppServiceClient GetClient(bool waitForSuccess)
        {
            // Only waitForSuccess comes from the caller; ServiceType.App and 5 are fixed for every
            // call.
            return _clientFactory.GetClient(ServiceType.App, waitForSuccess, 5);
        }

        public AppService.AppServiceClient GetClient()
        {
            // Same as GetClient(true).
            return _clientFactory.GetClient(ServiceType.App, true, 5);
        }
    }
}
