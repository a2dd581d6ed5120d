/*
 * Builds the gRPC server for the app service. The injected AppService implementation is bound and
 * wrapped with an access-token interceptor, then served on the given url and port with AppService
 * credentials loaded through the disk IO service. The Grpc.Core server is returned inside a
 * GrpcServer wrapper.
 */
using BrabeZa.Services.Common.Tls;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared.IO;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace BrabeZa.AppService.Implementation
{
    public class AppGrpcServerFactory : IGrpcServerFactory
    {
        private readonly AppService _appService;
        private readonly IDiskIOService _diskIOService;
        public AppGrpcServerFactory(AppService appService, IDiskIOService diskIOService)
        {
            _appService = appService;
            _diskIOService = diskIOService;
        }
        public IGrpcServer CreateService(string url, int port, string accessToken)
        {
            var rpcServer = new Server();

            // Intercept wraps the whole bound service definition, so calls to any of its methods
            // go through the interceptor built from accessToken before reaching _appService.
            rpcServer.Services.Add(BrabeZa.AppService.Grpc.AppService.BindService(_appService).Intercept(new AccessTokenServerInterceptor(accessToken)));


            rpcServer.Ports.Add(new ServerPort(url, port, ServiceCredentialsFactory.GetCredentials(ServiceType.AppService, _diskIOService)));

            return new GrpcServer(rpcServer);
        }
    }
}
