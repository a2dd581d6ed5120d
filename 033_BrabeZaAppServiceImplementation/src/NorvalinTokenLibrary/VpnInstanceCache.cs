using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Common.Shared.Entitlements;
using BrabeZa.Common.Shared.Extensions;
using Microsoft.Extensions.Logging;
using uniffi.dalnelor_instance_discovery;
using uniffi.kp_token_lib;
using EndpointConfiguration = uniffi.dalnelor_shared_types.EndpointConfiguration;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    internal class VpnInstanceCache : IVpnInstanceCache
    {
        private readonly ITokenApiCaller _tokenApiCaller;
        private readonly IInstanceDiscovery _instanceDiscovery;
        private readonly ILogger<VpnInstanceCache> _logger;

        /// <summary>
        /// Both dictionaries are keyed by location id and written only by UpdateCache, and each
        /// write replaces the whole value for that key.
        /// </summary>
        private readonly ConcurrentDictionary<uint, IEnumerable<WireGuardEndpoint>> _endpointCache = new();
        private readonly ConcurrentDictionary<uint, IEnumerable<EndpointConfiguration>> _peckingOrder = new();

        public VpnInstanceCache(ITokenApiCaller tokenApiCaller, IInstanceDiscovery instanceDiscovery, ILogger<VpnInstanceCache> logger)
        {
            _tokenApiCaller = tokenApiCaller;
            _instanceDiscovery = instanceDiscovery;
            _logger = logger;
        }

        public void UpdateCache(uint locationId)
        {
            // Any failure outside the per-endpoint loop is logged and swallowed, and the earlier
            // entries for this id stay unchanged.
            try
            {
                var activeSubscriptionKrn =
                    _tokenApiCaller.SearchEntitlement(Entitlement.WireGuard.ToDescription())
                        .FirstOrDefault();

                // With no entitled subscription, or with no matching location below, the method
                // returns early and keeps any earlier entries.
                if (activeSubscriptionKrn == null)
                    return;

                // Matching is done on strings: locationId 42 matches id "42" but not "042".
                var location = _instanceDiscovery.GetLocations(activeSubscriptionKrn).FirstOrDefault(x => x.id == locationId.ToString());

                if (location == null)
                    return;

                var endpoints = _instanceDiscovery.GetInstances(activeSubscriptionKrn, locationId.ToString()).endpoints;

                var wireguardEndpoints = endpoints
                    .OfType<EndpointConfiguration.WireGuard>()
                    .Where(x => x.obfuscation is uniffi.dalnelor_shared_types.WireguardObfuscation.None);

                var wireGuardConfigurations = new List<WireGuardEndpoint>();
                foreach (var wireguardEndpoint in wireguardEndpoints)
                {
                    try
                    {
                        var metaData = _tokenApiCaller
                            .FetchTokenByType(TokenNames.WireguardSetup, new TokenSearchOptions(activeSubscriptionKrn, null, wireguardEndpoint, false))
                            .tokenMetaData;
                        _logger.LogInformation("Successfully retrieved token metadata.");
                        wireGuardConfigurations.Add(new WireGuardEndpoint(wireguardEndpoint, metaData, location.name));
                    }
                    catch (Exception ex)
                    {
                        // A failed fetch skips only that endpoint. For example, three endpoints
                        // with one failure cache two, and if all three fail an empty list is
                        // cached.
                        _logger.LogError(ex, "Failed to fetch token for configuration.");
                    }
                }

                _endpointCache[locationId] = wireGuardConfigurations;
                _peckingOrder[locationId] = endpoints;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unable to update cache");
            }
        }

        public IEnumerable<WireGuardEndpoint> GetInstances(uint locationId)
        {
            // Returns null for a location that never completed an update.
            _endpointCache.TryGetValue(locationId, out var result);
            return result;
        }

        public IEnumerable<EndpointConfiguration> GetPeckingOrder(uint locationId)
        {
            _peckingOrder.TryGetValue(locationId, out var result);
            return result;
        }
    }
}
