/*
 * Gives each of the three services its own port-file storage and routes a ServiceType to the
 * matching one. GetPortConfig loads that service's stored address, and UpdatePort rewrites only
 * its port. A service records where it listens through UpdatePort, and ServiceClientFactory reads
 * it back through GetPortConfig.
 */
using System;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;

namespace BrabeZa.Common.Shared.Configuration {
    /// <summary>
    /// Reads and writes each service's port file through its storage.
    /// </summary>
    public class ServerPortHelper : IServerPortHelper {
        private readonly IStorage<AppServicePortConfiguration> _appServiceStorage;
        private readonly IStorage<VpnServicePortConfiguration> _vpnServiceStorage;
        private readonly IStorage<SystemServicePortConfiguration> _systemServiceStorage;

        public ServerPortHelper(IStorage<AppServicePortConfiguration> appServiceStorage,
            IStorage<VpnServicePortConfiguration> vpnServiceStorage,
            IStorage<SystemServicePortConfiguration> systemServiceStorage) {
            _appServiceStorage = appServiceStorage;
            _vpnServiceStorage = vpnServiceStorage;
            _systemServiceStorage = systemServiceStorage;
        }

        /// <summary>
        /// The alias names App, Vpn and System share the values of these cases, so they land here
        /// too; any value outside the enum, such as (ServiceType)5, throws.
        /// </summary>
        public PortConfiguration GetPortConfig(ServiceType serviceType) {
            switch (serviceType) {
                case ServiceType.AppService:
                    return _appServiceStorage.Load();
                case ServiceType.VpnService:
                    return _vpnServiceStorage.Load();
                case ServiceType.SystemService:
                    return _systemServiceStorage.Load();
                default:
                    throw new ArgumentOutOfRangeException(nameof(serviceType), serviceType, null);
            }
        }

        public bool UpdatePort(int port, ServiceType serviceType) {
            switch (serviceType) {
                case ServiceType.AppService:
                    return Update(_appServiceStorage, port);
                case ServiceType.VpnService:
                    return Update(_vpnServiceStorage, port);
                case ServiceType.SystemService:
                    return Update(_systemServiceStorage, port);
                default:
                    throw new ArgumentOutOfRangeException(nameof(serviceType), serviceType, null);
            }
        }

        private static bool Update<T>(IStorage<T> storage, int port) where T : PortConfiguration {
            var config = storage.Load();
            config.Port = port;
            storage.Save(config);
            return true;
        }
    }
}
