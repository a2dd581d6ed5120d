using System;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Installer;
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
        private Lazy<AppServiceClient> _client;
        private static readonly ILog Log = LogManager.GetLogger<AppServiceClientFactory>();

        public NetFrameworkAppServiceClientFactory(IDiskIOService diskIoService, ITypedStorage<AppServicePortConfiguration> jsonStorage)
        {
            _diskIoService = diskIoService;
            _jsonStorage = jsonStorage;
            // Thread-safe lazy creation means concurrent first callers share one connection
            // attempt and the rest block until it finishes.
            _client = new Lazy<AppServiceClient>(LoadClient, true);
        }

        /// <summary>
        /// True only after a connection succeeded; a failed attempt leaves it false because
        /// LoadClient never returns without connecting.
        /// </summary>
        public bool IsClientReady => _client.IsValueCreated;

        /// <summary>
        /// The flag is ignored; both overloads block until connected.
        /// </summary>
        public AppServiceClient GetClient(bool waitForSuccess)
        {
            return _client.Value;
        }

        public AppServiceClient GetClient()
        {
            return _client.Value;
        }

        private AppServiceClient LoadClient()
        {
            var diskLocation = new DiskLocation(DiskArea.Public, "AccessTokens", "AppService_AccessToken");
            if (!_diskIoService.IsFileExists(diskLocation.ToString()))
            {
                throw new InvalidOperationException("Cannot find access token.");
            }

            _accessToken = _diskIoService.ReadAllText(diskLocation);

            Channel channel = null;
            bool connected = false;
            
            // keep trying until the grpc server loads and we can connect
            while (!connected)
            {
                try
                {
                    // Port and certificates are reloaded on every attempt so a restarted service
                    // with a new port or certificate is picked up.
                    AppServicePortConfiguration config = _jsonStorage.Load();
                    channel = new Channel($"127.0.0.1:{config.Port}", GetCredentials());
                    // Each attempt waits up to 20 seconds before failing and retrying.
                    channel.ConnectAsync(DateTime.UtcNow.AddSeconds(20)).Wait();
                    connected = true;
                }
                catch (Exception)
                {
                    Log.Info("Unable to connect to server. Refreshing channel and port");
                    // Shutdown is not awaited; the failed channel is released in the background.
                    channel?.ShutdownAsync();
                }
            }

            // Every call made through this client carries the token read above as access_token
            // metadata.
            return new AppServiceClient(channel.Intercept(AccessToken));
        }

        private static Metadata AccessToken(Metadata metaData)
        {
            // Reads the static field, so all factories send whichever token was loaded most
            // recently.
            metaData.Add("access_token", _accessToken);
            return metaData;
        }

        private SslCredentials GetCredentials()
        {
            var caTxt = _diskIoService.ReadAllText(ServiceCertPathProvider.LocalServiceCAFile);
            var cert = _diskIoService.ReadAllText(ServiceCertPathProvider.UnprivilegedCertFile);
            var key = _diskIoService.ReadAllText(ServiceCertPathProvider.UnprivilegedKeyFile);
            return new SslCredentials(caTxt, new KeyCertificatePair(cert, key));
        }
    }
}
