/*
 * Builds the gRPC server for the system service: the injected implementation is bound through the
 * generated service binder and wrapped with an interceptor constructed from the given access
 * token. It listens on the given url and port with credentials chosen for the system service type,
 * and the raw server is returned wrapped in GrpcServer; nothing here starts it.
 */
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Services.Common.Tls;
using BrabeZa.SystemService.Grpc;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace BrabeZa.SystemService.Implementation
{
    public class SystemGrpcServerFactory : IGrpcServerFactory
    {
        private readonly SystemService _systemService;
        private readonly IDiskIOService _diskIOService;

        public SystemGrpcServerFactory(SystemService systemService, IDiskIOService diskIOService)
        {
            _systemService = systemService;
            _diskIOService = diskIOService;
        }

        public IGrpcServer CreateService(string url, int port, string accessToken)
        {
            var server = new Server();

            // The generated binder is fully qualified to keep it apart from the implementation
            // class of the same name.
            server.Services.Add(BrabeZa.SystemService.Grpc.SystemService.BindService(_systemService)
                .Intercept(new AccessTokenServerInterceptor(accessToken)));
            server.Ports.Add(new ServerPort(url, port,
                ServiceCredentialsFactory.GetCredentials(ServiceType.SystemService, _diskIOService)));

            return new GrpcServer(server);
        }
    }
}
