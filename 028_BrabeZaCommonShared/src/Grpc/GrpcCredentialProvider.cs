using BrabeZa.Common.Shared.IO;
using Grpc.Core;

namespace BrabeZa.Common.Shared.Grpc {
    /// <summary>
    /// The TLS credentials a client presents to a service.
    /// </summary>
    public interface IGrpcCredentialProvider {
        ChannelCredentials GetCredentials(ServiceType serviceType);
    }

    /// <summary>
    /// Trusts the service's CA and presents the client pair of <see cref="ServiceCertPathProvider"/>.
    /// </summary>
    public class GrpcCredentialProvider : IGrpcCredentialProvider {
        private readonly IDiskIOService _diskIoService;

        public GrpcCredentialProvider(IDiskIOService diskIoService) {
            _diskIoService = diskIoService;
        }

        public ChannelCredentials GetCredentials(ServiceType serviceType) {
            var paths = new ServiceCertPathProvider(serviceType);
            var caCert = _diskIoService.ReadAllText(paths.ServiceCACert);
            var clientCert = _diskIoService.ReadAllText(paths.ClientCert);
            var clientKey = _diskIoService.ReadAllText(paths.ClientKey);
            return new SslCredentials(caCert, new KeyCertificatePair(clientCert, clientKey));
        }
    }
}
