/*
 * Creates and caches one gRPC client for the app service on 127.0.0.1. It connects over TLS with a
 * client certificate and adds an access token read from disk to every call. GetClient runs callers
 * one at a time under a lock and calls LoadClient until a client is cached. LoadClient reads the
 * token, then tries to connect, reloading the port from storage and the credentials from disk on
 * each attempt. The token is kept in a static field that the interceptor reads at call time, so
 * every instance's client sends the token that any instance loaded last.
 */
using System;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Persistance;
using Grpc.Core;
using Grpc.Core.Interceptors;
using AppServiceClient = BrabeZa.AppService.Grpc.AppService.AppServiceClient;

namespace BrabeZa.Client.Proteus.Adapter.Transport
{
    public class NetFrameworkAppServiceClientFactory : IAppServiceClientFactory
    {
        private readonly IDiskIOService _diskIoService;
        private readonly ITypedStorage<AppServicePortConfiguration> _jsonStorage;
        private static string _accessToken;
        private readonly object _lock = new object();
        private AppServiceClient _client;
        private const int MaxAttempts = 3;
        private static readonly ILog Log = LogManager.GetLogger<AppServiceClientFactory>();

        public NetFrameworkAppServiceClientFactory(IDiskIOService diskIoService, ITypedStorage<AppServicePortConfiguration> jsonStorage)
        {
            _diskIoService = diskIoService;
            _jsonStorage = jsonStorage;
        }

        /// <summary>
        /// True only after a connection succeeded; a failed attempt leaves it false.
        /// </summary>
        public bool IsClientReady => _client != null;

        /// <summary>
        /// Concurrent first callers share one connection attempt and the rest block until it
        /// finishes. A failure is not kept: the next call tries again. With waitForSuccess the
        /// attempt is repeated up to MaxAttempts times, else it is made once.
        /// </summary>
        public AppServiceClient GetClient(bool waitForSuccess)
        {
            lock (_lock)
            {
                return _client ?? (_client = LoadClient(waitForSuccess ? MaxAttempts : 1));
            }
        }

        public AppServiceClient GetClient()
        {
            return GetClient(true);
        }

        private AppServiceClient LoadClient(int maxAttempts)
        {
            var diskLocation = new DiskLocation(DiskArea.Public, "AccessTokens", "AppService_AccessToken");
            // A missing token fails at once, with no retry, whatever waitForSuccess was.
            if (!_diskIoService.IsFileExists(diskLocation.ToString()))
            {
                throw new InvalidOperationException("Cannot find access token.");
            }

            _accessToken = _diskIoService.ReadAllText(diskLocation);

            Channel channel = null;
            bool connected = false;
            
            // keep trying until the grpc server loads and we can connect, or the attempts run out
            for (var attempt = 1; !connected; attempt++)
            {
                try
                {
                    // The port is reloaded on each attempt, so a changed port is used by the next
                    // try.
                    AppServicePortConfiguration config = _jsonStorage.Load();
                    channel = new Channel($"127.0.0.1:{config.Port}", GetCredentials());
                    // Blocks for up to 20 seconds. If the deadline passes, the task faults and
                    // Wait throws, and the catch below handles it like any other failure.
                    channel.ConnectAsync(DateTime.UtcNow.AddSeconds(20)).Wait();
                    connected = true;
                }
                catch (Exception ex)
                {
                    Log.Info("Unable to connect to server. Refreshing channel and port");
                    channel?.ShutdownAsync();
                    if (attempt >= maxAttempts)
                    {
                        throw new XvEngineUnavailableException("Cannot connect to the App Service.", ex);
                    }
                }
            }

            // channel is not null here, because connected is set only after channel was assigned.
            // The interceptor adds the token entry to each call's metadata.
            return new AppServiceClient(channel.Intercept(AccessToken));
        }

        private static Metadata AccessToken(Metadata metaData)
        {
            metaData.Add("access_token", _accessToken);
            return metaData;
        }

        private SslCredentials GetCredentials()
        {
            // Reads the CA certificate, the client certificate and the client key as text. The key
            // pair lets the server check the client's identity as well.
            var certPaths = new ServiceCertPathProvider(ServiceType.AppService);
            var caTxt = _diskIoService.ReadAllText(certPaths.ServiceCACert);
            var cert = _diskIoService.ReadAllText(certPaths.ClientCert);
            var key = _diskIoService.ReadAllText(certPaths.ClientKey);
            return new SslCredentials(caTxt, new KeyCertificatePair(cert, key));
        }
    }
}
