/*
 * Builds, once per test process, a temporary data root holding one CA and one leaf certificate,
 * and writes the CA and client pair into the certificate paths of the App and VPN service types.
 * Each instance writes the shared access token to its service type's token file and starts a gRPC
 * server that requires a client certificate signed by that CA. The server listens on a port the OS
 * picks, and the static PortHelper records that port. Client factories built on the same DiskIo
 * and PortHelper read those files back, so tests reach the server as the real clients would.
 * Disposing an instance kills its server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using Grpc.Core;

namespace BrabeZa.Grpc.Tests
{
    /// <summary>
    /// A data folder laid out as the services leave it (TLS files, access tokens, port files), and a
    /// mutual-TLS server on 127.0.0.1 for one service, so that the contracts' own client factories
    /// reach it the way the App Service and the clients do.
    /// </summary>
    internal sealed class LoopbackService : IDisposable
    {
        public const string AccessToken = "test-access-token";

        /// <summary>
        /// Guards the one-time setup in EnsureDataFolder. _caPem doubles as the done flag, so every
        /// instance in the process shares one data root and one set of PEM strings.
        /// </summary>
        private static readonly object Lock = new object();
        private static string _caPem, _certPem, _keyPem;

        public static readonly DiskIOService DiskIo = new DiskIOService();

        public static readonly ServerPortHelper PortHelper = new ServerPortHelper(
            new JsonFileStorage<AppServicePortConfiguration>(DiskIo, new DiskFile(DiskArea.Ports, "Ports", "AppService.json")),
            new JsonFileStorage<VpnServicePortConfiguration>(DiskIo, new DiskFile(DiskArea.Ports, "Ports", "VpnService.json")),
            new JsonFileStorage<SystemServicePortConfiguration>(DiskIo, new DiskFile(DiskArea.Ports, "Ports", "SystemService.json")));

        private readonly Server _server;

        public LoopbackService(ServiceType serviceType, ServerServiceDefinition service)
        {
            EnsureDataFolder();
            // The token file is per service type, so a second instance of the same type overwrites
            // it with the same value.
            DiskIo.WriteAllText(ServiceClientFactory<ClientBase>.GetAccessTokenFile(serviceType), AccessToken);
            // RequestAndRequireAndVerify rejects a client that presents no certificate or one not
            // chained to _caPem. The same leaf pair is used on both sides, so the client files
            // written in EnsureDataFolder pass.
            var credentials = new SslServerCredentials(new[] { new KeyCertificatePair(_certPem, _keyPem) }, _caPem,
                SslClientCertificateRequestType.RequestAndRequireAndVerify);
            // PickUnused lets the OS choose a free port, so several servers can run at once
            // without fixed ports.
            _server = new Server { Services = { service }, Ports = { new ServerPort("127.0.0.1", ServerPort.PickUnused, credentials) } };
            _server.Start();
            // BoundPort is only known after Start. Writing it to the port file is what lets a
            // client factory find this server, so this step must follow Start.
            PortHelper.UpdatePort(_server.Ports.Single().BoundPort, serviceType);
        }

        /// <summary>
        /// Returns null when the call carries no access_token header.
        /// </summary>
        public static string TokenOf(ServerCallContext context) =>
            context.RequestHeaders.FirstOrDefault(entry => entry.Key == "access_token")?.Value;

        /// <summary>
        /// KillAsync cancels calls still in flight rather than waiting for them, and Wait blocks
        /// until the server is down.
        /// </summary>
        public void Dispose() => _server.KillAsync().Wait();

        private static void EnsureDataFolder()
        {
            lock (Lock)
            {
                if (_caPem != null)
                {
                    return;
                }

                // A fresh GUID-named folder keeps separate test runs apart. It is set only once
                // per process, so all later instances write under it.
                DiskAreaPaths.DataRoot = Path.Combine(Path.GetTempPath(), "brabeza-grpc-tests-" + Guid.NewGuid().ToString("N"));
                CreateCertificates();
                // Only these two service types get certificate files written here.
                foreach (var serviceType in new[] { ServiceType.AppService, ServiceType.VpnService })
                {
                    var paths = new ServiceCertPathProvider(serviceType);
                    DiskIo.WriteAllText(paths.ServiceCACert, _caPem);
                    DiskIo.WriteAllText(paths.ClientCert, _certPem);
                    DiskIo.WriteAllText(paths.ClientKey, _keyPem);
                }
            }
        }

        /// <summary>One CA, and one leaf for 127.0.0.1 that serves as both the server's and the client's pair.</summary>
        private static void CreateCertificates()
        {
            using var caKey = RSA.Create(2048);
            var caRequest = new CertificateRequest("CN=BrabeZa Test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // Marks the certificate as a CA with no path-length limit, which it needs in order to
            // verify the leaf.
            caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            // Backdating by a day keeps both certificates valid at once, even if a clock runs
            // slightly behind.
            var notBefore = DateTimeOffset.UtcNow.AddDays(-1);
            using var ca = caRequest.CreateSelfSigned(notBefore, notBefore.AddDays(30));

            using var key = RSA.Create(2048);
            var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection
            {
                new Oid("1.3.6.1.5.5.7.3.1"), new Oid("1.3.6.1.5.5.7.3.2")
            }, false));
            // The leaf ends a day before the CA because CertificateRequest.Create throws if a
            // certificate would outlive its issuer. The returned certificate carries no private
            // key, which is why key is exported on its own below.
            using var leaf = request.Create(ca, notBefore, notBefore.AddDays(29), new byte[] { 1, 2, 3, 4 });

            _caPem = ca.ExportCertificatePem();
            _certPem = leaf.ExportCertificatePem();
            _keyPem = key.ExportPkcs8PrivateKeyPem();
        }
    }
}
