/*
 * Builds and caches one gRPC client of type T for a service and connects it. GetClient holds a
 * lock around the shared channel and client. On first use, CreateClient reads the service's access
 * token file and port file, opens a TLS channel, and wraps the channel so every call carries the
 * token; GetClient then waits for the channel to connect. When a connect fails and waitForSuccess
 * is set, the channel and client are dropped and rebuilt after RetryDelay, so a changed port or
 * token is read again.
 */
using System;
using System.Threading;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;

namespace BrabeZa.Common.Shared.Grpc {
    /// <summary>
    /// Builds the client of a service: the port from the service's port file, its access token as
    /// "access_token" metadata on every call, TLS from <see cref="IGrpcCredentialProvider"/>. The
    /// client is built once and kept.
    /// </summary>
    public class ServiceClientFactory<T> where T : ClientBase {
        private readonly IServerPortHelper _serverPortHelper;
        private readonly IDiskIOService _diskIoService;
        private readonly IGrpcChannelFactory _channelFactory;
        private readonly IGrpcCredentialProvider _credentialProvider;
        private readonly ILogger _logger;
        /// <summary>
        /// Guards _channel and _client, which are set or cleared only inside GetClient's lock.
        /// </summary>
        private readonly object _lock = new object();

        public static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(1);

        private Channel _channel;
        private T _client;

        public ServiceClientFactory(IServerPortHelper serverPortHelper, IDiskIOService diskIoService,
            IGrpcChannelFactory channelFactory, IGrpcCredentialProvider credentialProvider, ILogger logger) {
            _serverPortHelper = serverPortHelper;
            _diskIoService = diskIoService;
            _channelFactory = channelFactory;
            _credentialProvider = credentialProvider;
            _logger = logger;
        }

        /// <summary>
        /// Reads both fields without the lock, so the answer holds only for that moment; it is
        /// false before the first GetClient and while a failed try has cleared them.
        /// </summary>
        public bool IsClientReady => _client != null && _channel?.State == ChannelState.Ready;

        /// <summary>
        /// With waitForSuccess, tries until the service answers, each try waiting up to
        /// connectTimeoutSeconds; else returns the client after one try, connected or not.
        /// </summary>
        public T GetClient(ServiceType serviceType, bool waitForSuccess, int connectTimeoutSeconds) {
            lock (_lock) {
                while (true) {
                    try {
                        if (_client == null) {
                            _client = CreateClient(serviceType);
                        }

                        // A connect that misses its deadline, or any failure while building the
                        // client, ends in the catch below; the Wait and the later sleep run while
                        // the lock is held, so other callers wait too.
                        _channel.ConnectAsync(DateTime.UtcNow.AddSeconds(connectTimeoutSeconds)).Wait();
                        return _client;
                    }
                    catch (Exception ex) {
                        _logger?.LogInformation(ex, "Unable to connect to {ServiceType}", serviceType);
                        if (!waitForSuccess) {
                            // Without waitForSuccess the cached client is returned as it is:
                            // unconnected, or null when CreateClient itself failed.
                            return _client;
                        }

                        // The port or the token may have changed with a service restart: read them again.
                        _channel?.ShutdownAsync();
                        _channel = null;
                        _client = null;
                        Thread.Sleep(RetryDelay);
                    }
                }
            }
        }

        private T CreateClient(ServiceType serviceType) {
            var accessToken = _diskIoService.ReadAllText(GetAccessTokenFile(serviceType));
            var portConfig = _serverPortHelper.GetPortConfig(serviceType);
            _channel = _channelFactory.CreateChannel(portConfig.Url, portConfig.Port,
                _credentialProvider.GetCredentials(serviceType));
            // The token is read once per client, so a new token on disk is used only after a
            // failed connect rebuilds the client.
            var invoker = _channel.Intercept(metadata => {
                metadata.Add("access_token", accessToken);
                return metadata;
            });
            // T needs a public constructor taking a CallInvoker, as generated gRPC clients have;
            // without one this throws.
            return (T)Activator.CreateInstance(typeof(T), invoker);
        }

        public static DiskFile GetAccessTokenFile(ServiceType serviceType) {
            switch (serviceType) {
                case ServiceType.AppService:
                    return new DiskFile(DiskArea.PrivateData, "AccessTokens", "AppService_AccessToken");
                case ServiceType.VpnService:
                    return new DiskFile(DiskArea.PrivateData, "AccessTokens", "VpnService_AccessToken");
                case ServiceType.SystemService:
                    return new DiskFile(DiskArea.PrivateData, "AccessTokens", "SysService_AccessToken");
                default:
                    throw new ArgumentOutOfRangeException(nameof(serviceType), serviceType, null);
            }
        }
    }
}
