using BrabeZa.Common.Grpc;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Services.Common.Tls;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace BrabeZa.VpnService.Implementation
{
    public class VpnGrpcServerFactory : IGrpcServerFactory
    {
        private readonly VpnService _vpnService;
        private readonly IDiskIOService _diskIOService;

        public VpnGrpcServerFactory(VpnService vpnService, IDiskIOService diskIOService)
        {
            _vpnService = vpnService;
            _diskIOService = diskIOService;
        }

        /// <summary>
        /// Each call builds a new, unstarted server behind the access-token check, with the VpnService
        /// certificate material; the caller starts and stops the returned wrapper.
        /// </summary>
        public IGrpcServer CreateService(string url, int port, string accessToken)
        {
            var server = new Server();

            server.Services.Add(Grpc.VpnService.BindService(_vpnService)
                .Intercept(new AccessTokenServerInterceptor(accessToken)));
            server.Ports.Add(new ServerPort(url, port,
                ServiceCredentialsFactory.GetCredentials(ServiceType.VpnService, _diskIOService)));

            return new GrpcServer(server);
        }
    }
}
