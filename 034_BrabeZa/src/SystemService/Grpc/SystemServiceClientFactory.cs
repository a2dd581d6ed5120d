/*
 * Builds gRPC clients for the system service by handing the work to one generic
 * ServiceClientFactory, which the constructor creates once from the injected disk, port, channel
 * and credential services and the logger. Both GetClient overloads ask that factory for
 * ServiceType.SystemService and pass the same constant 5. The only difference is that the
 * parameterless overload always passes true for waitForSuccess.
 */
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Logging;

namespace BrabeZa.SystemService.Grpc
{
    public class SystemServiceClientFactory : ISystemServiceClientFactory
    {
        private readonly ServiceClientFactory<SystemService.SystemServiceClient> _clientFactory;

        public SystemServiceClientFactory(
            IDiskIOService diskIoService,
            IServerPortHelper serverPortHelper,
            IGrpcChannelFactory grpcChannelFactory,
            IGrpcCredentialProvider grpcCredentialProvider,
            ILogger<SystemService.SystemServiceClient> logger)
        {
            _clientFactory = new ServiceClientFactory<SystemService.SystemServiceClient>(serverPortHelper, diskIoService,
                grpcChannelFactory, grpcCredentialProvider, logger);
        }

        public SystemService.SystemServiceClient GetClient(bool waitForSuccess)
        {
            return _clientFactory.GetClient(ServiceType.SystemService, waitForSuccess, 5);
        }

        /// <summary>
        /// Behaves the same as GetClient(true).
        /// </summary>
        public SystemService.SystemServiceClient GetClient()
        {
            return _clientFactory.GetClient(ServiceType.SystemService, true, 5);
        }
    }
}
