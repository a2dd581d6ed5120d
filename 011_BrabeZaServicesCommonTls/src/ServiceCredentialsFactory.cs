/*
 * Builds gRPC server TLS credentials for one service type by reading its CA certificate, service
 * certificate and private key as text, then requiring clients to present certificates that verify
 * against that CA.
 */
using Grpc.Core;

using System.Collections.Generic;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Services.Common.Tls
{
    public class ServiceCredentialsFactory
    {
        public static SslServerCredentials GetCredentials(ServiceType serviceType, IDiskIOService diskIoService)
        {
            var paths = new ServiceCertPathProvider(serviceType);

            var caCert = diskIoService.ReadAllText(paths.CACert);
            var serviceCert = diskIoService.ReadAllText(paths.ServiceCert);
            var serviceKey = diskIoService.ReadAllText(paths.ServiceKey);

            var keyCertPair = new KeyCertificatePair(serviceCert, serviceKey);

            // A client connecting without a certificate signed by this CA is rejected.
            return new SslServerCredentials(new List<KeyCertificatePair>() { keyCertPair }, caCert, SslClientCertificateRequestType.RequestAndRequireAndVerify);
        }
    }
}
