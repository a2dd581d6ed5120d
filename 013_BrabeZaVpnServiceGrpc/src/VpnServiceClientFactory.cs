/*
 * Hands out gRPC clients for the VPN service by delegating to a generic ServiceClientFactory that
 * is built once in the constructor from the port helper, disk IO service, channel factory,
 * credential provider and logger. Both GetClient overloads pass ServiceType.VpnService and the
 * same literal 5 to that factory.
 */
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Grpc
{
    public class VpnServiceClientFactory : IVpnServiceClientFactory
    {
        private readonly ServiceClientFactory<VpnService.VpnServiceClient> _clientFactory;

        public VpnServiceClientFactory(
            IDiskIOService diskIoService,
            IServerPortHelper serverPortHelper,
            IGrpcChannelFactory grpcChannelFactory,
            IGrpcCredentialProvider grpcCredentialProvider,
            ILogger<VpnService.VpnServiceClient> logger)
        {
            _clientFactory = new ServiceClientFactory<VpnService.VpnServiceClient>(serverPortHelper, diskIoService,
                grpcChannelFactory, grpcCredentialProvider, logger);
        }

        public VpnService.VpnServiceClient GetClient(bool waitForSuccess)
        {
            return _clientFactory.GetClient(ServiceType.VpnService, waitForSuccess, 5);
        }

        public VpnService.VpnServiceClient GetClient()
        {
            // Same as GetClient(true): the parameterless form always asks the shared factory to
            // wait for success.
            return _clientFactory.GetClient(ServiceType.VpnService, true, 5);
        }
    }
}
