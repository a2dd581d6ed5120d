/*
 * For one unlocked dedicated IP at a time, replaces that IP's stored endpoints with the ones the
 * DIP API now reports; lookups filter the stored list by IP. Both the replacement and the lookup
 * run under one lock, so a read never sees a half-merged list. The DIP API call itself is made
 * before the lock is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Persistence;
using uniffi.dalnelor_shared_types;
using Xc;

namespace BrabeZa.AppService.Implementation.Services.Dip
{
    /// <summary>
    /// Keeps the server endpoints of each unlocked dedicated IP (from the DIP service's protocol configurations) in
    /// its storage, so they are known without asking the DIP service at connect time.
    /// </summary>
    internal class DipConfigurationCache : IDipConfigurationCache
    {
        private readonly IStorage<IEnumerable<DipConfiguration>> _storage;
        private readonly IDipApi _dipApi;
        private readonly object _lock = new object();

        public DipConfigurationCache(IStorage<IEnumerable<DipConfiguration>> storage, IDipApi dipApi)
        {
            _storage = storage;
            _dipApi = dipApi;
        }

        public void UpdateCache(DipInformation dipInformation)
        {
            // With no unlocked license or an empty IP there is nothing to fetch, and the stored
            // list is left as it is.
            var ip = dipInformation.UnlockedLicense?.Ip;
            if (string.IsNullOrEmpty(ip))
            {
                return;
            }

            // A TCP transport maps to HeliumTcp; every other transport maps to HeliumUdp.
            var configurations = _dipApi.GetProtocolConfigurations(dipInformation.SubscriptionId, ip).configurations
                .Select(c => new DipConfiguration
                {
                    Ip = ip,
                    Host = c.host,
                    Port = c.port,
                    Protocol = c.transport == ProtocolTransport.Tcp ? VpnProtocol.HeliumTcp : VpnProtocol.HeliumUdp
                })
                .ToList();

            lock (_lock)
            {
                // Trace: stored A×2 and B×1, then an update for B returning 3 endpoints, gives A×2
                // plus B×3; an empty answer for B removes B's entries.
                var cached = (_storage.Load() ?? Enumerable.Empty<DipConfiguration>()).Where(c => c.Ip != ip);
                _storage.Save(cached.Concat(configurations).ToList());
            }
        }

        public IEnumerable<DipConfiguration> GetDipEndpoints(string ipAddress)
        {
            lock (_lock)
            {
                // Returns a new list, empty for an unknown IP or when nothing is stored.
                return (_storage.Load() ?? Enumerable.Empty<DipConfiguration>()).Where(c => c.Ip == ipAddress).ToList();
            }
        }
    }
}
