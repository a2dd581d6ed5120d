/*
 * Wraps the DIP API for the app's dedicated IP calls and keeps two in-memory maps keyed by
 * subscription id: the access code last set or used, and the IP restored by a successful unlock.
 * These maps decide the reported status, where an unlocked subscription is InUse. They also map an
 * IP back to its subscription for tokens and health checks, and make IsDipIpReady true once any
 * subscription is unlocked. A successful unlock refreshes the endpoint cache and raises
 * DipStatusChanged, as does a subscription refresh that changes the set of ids.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using Microsoft.Extensions.Logging;
using uniffi.dalnelor_dip;
using uniffi.kp_token_lib;

namespace BrabeZa.AppService.Implementation.Services.Dip
{
    /// <summary>
    /// The account's dedicated IPs: their subscriptions, set-up (assigning a location), unlocking with the access
    /// code and the tokens to connect to them, all through the DIP service of the token library.
    /// </summary>
    internal class DipService : IDipService
    {
        private readonly ILogger<DipService> _logger;
        private readonly IDipApi _dipApi;
        private readonly IDipSubscriptionIdProvider _subscriptionIdProvider;
        private readonly IDipConfigurationCache _configurationCache;
        private readonly ITokenApiCaller _tokenApiCaller;
        private readonly ConcurrentDictionary<string, string> _accessCodes = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, string> _unlockedIps = new ConcurrentDictionary<string, string>();

        public DipService(ILogger<DipService> logger, IDipApi dipApi, IDipSubscriptionIdProvider subscriptionIdProvider,
            IDipConfigurationCache configurationCache, ITokenApiCaller tokenApiCaller)
        {
            _logger = logger;
            _dipApi = dipApi;
            _subscriptionIdProvider = subscriptionIdProvider;
            _configurationCache = configurationCache;
            _tokenApiCaller = tokenApiCaller;
        }

        public event Action<bool> DipStatusChanged;

        public bool IsDipIpReady => !_unlockedIps.IsEmpty;

        public IEnumerable<Country> GetDipSupportedLocations(string dipSubscriptionId)
        {
            // The no-op API (dedicated IPs off) answers null: no locations.
            var items = _dipApi.GetAvailableDipLocations(dipSubscriptionId)?.items ?? new List<DtsDipLocationsItem>();
            // Items are grouped by their country string, which serves as the country's id, code
            // and name, and location ids that aren't unsigned integers become 0. Trace: ("12",
            // US), ("x", US), ("5", DE) give US with locations 12 and 0, and DE with 5.
            return items.GroupBy(i => i.country).Select(g =>
            {
                var country = new Country { Id = g.Key, Code = g.Key, Name = g.Key };
                country.Locations.AddRange(g.Select(i => new Location { Id = uint.TryParse(i.id, out var id) ? id : 0, Name = i.name }));
                return country;
            }).ToList();
        }

        /// <summary>
        /// Queries the DIP status once per subscription id; a failing query yields a NotAvailable
        /// entry instead of an exception.
        /// </summary>
        public DipInformation[] GetAllDipInformation() =>
            _subscriptionIdProvider.GetDipSubscriptionIds().Select(id => GetDipInformation(id)).ToArray();

        public DipLocation[] GetAllDipLocations() =>
            GetAllDipInformation().Where(i => i.UnlockedLicense != null).Select(i => i.UnlockedLicense).ToArray();

        public bool SetAccessCode(string dipSubscriptionId, string accessCode, string locationId)
        {
            try
            {
                // Assigns the location, then replaces the current backup password with the access
                // code. If any call throws, false is returned and the code isn't recorded, but an
                // assignment already made isn't reversed.
                _dipApi.AssignNewDip(dipSubscriptionId, locationId);
                _dipApi.ChangeBackupPassword(dipSubscriptionId, _dipApi.GetBackupPassword(dipSubscriptionId), accessCode);
                _accessCodes[dipSubscriptionId] = accessCode;
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to set up the dedicated IP of subscription {Id}", dipSubscriptionId);
                return false;
            }
        }

        public bool Unlock(string dipSubscriptionId, string accessCode)
        {
            try
            {
                var ips = _dipApi.RestoreDips(dipSubscriptionId, accessCode);
                // With no restored IP, both maps stay untouched and failure is reported; otherwise
                // only the first IP is kept.
                if (ips.Count == 0)
                {
                    return false;
                }

                _accessCodes[dipSubscriptionId] = accessCode;
                // Recorded before UpdateCache because GetDipInformation reads this map to fill
                // UnlockedLicense; without it the cache update would see no IP and store nothing.
                _unlockedIps[dipSubscriptionId] = ips[0];
                _configurationCache.UpdateCache(GetDipInformation(dipSubscriptionId));
                DipStatusChanged?.Invoke(IsDipIpReady);
                return true;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to unlock the dedicated IP of subscription {Id}", dipSubscriptionId);
                return false;
            }
        }

        public string GetAccessToken(string ip)
        {
            // Reverse lookup by IP: an IP not unlocked here gives a null subscription id, which is
            // still passed to the library, and a null result yields a null token.
            var subscriptionId = _unlockedIps.FirstOrDefault(x => x.Value == ip).Key;
            var result = _tokenApiCaller.FetchTokenByType(TokenNames.Dat, new TokenSearchOptions(subscriptionId, ip, null, false));
            return result?.tokenString;
        }

        public (bool fetchSucceeded, bool dipSubscriptionsChanged) RefreshSubscriptions()
        {
            var before = _subscriptionIdProvider.GetDipSubscriptionIds().Select(x => (string)x).ToList();
            if (!_subscriptionIdProvider.RefreshSubscriptions())
            {
                // A failed refresh reports (false, false) and raises no event.
                return (false, false);
            }

            var after = _subscriptionIdProvider.GetDipSubscriptionIds().Select(x => (string)x).ToList();
            // The ids are compared as sorted lists, so a reorder alone isn't a change: [b, a] then
            // [a, b] is unchanged, while [a] then [a, c] is changed.
            var changed = !before.OrderBy(x => x).SequenceEqual(after.OrderBy(x => x));
            if (changed)
            {
                DipStatusChanged?.Invoke(IsDipIpReady);
            }
            return (true, changed);
        }

        public void Renew()
        {
            foreach (var id in _subscriptionIdProvider.GetDipSubscriptionIds())
            {
                // A failure for one subscription is logged, and the loop moves on to the next.
                try
                {
                    _dipApi.RenewDips(id);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to renew the dedicated IPs of subscription {Id}", (string)id);
                }
            }
        }

        public bool IsDipServerOffline(string ip)
        {
            var subscriptionId = _unlockedIps.FirstOrDefault(x => x.Value == ip).Key;
            try
            {
                // An IP with no unlocked subscription, any status other than Healthy, and a
                // failing health query all count as offline.
                return subscriptionId == null || _dipApi.GetDipHealth(subscriptionId, ip) != DipHealthStatus.Healthy;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to read the health of dedicated IP {Ip}", ip);
                return true;
            }
        }

        private DipInformation GetDipInformation(string subscriptionId)
        {
            var info = new DipInformation { SubscriptionId = subscriptionId };
            try
            {
                var status = _dipApi.GetDipStatus(subscriptionId);
                // InUse takes precedence over Locked (any assigned license), then NotSetUp. The
                // unlocked map is only read when the status query succeeds, so a failing query
                // reports NotAvailable even for an unlocked subscription.
                info.DipSubscriptionStatus = _unlockedIps.ContainsKey(subscriptionId) ? DipSubscriptionStatus.InUse
                    : status.licensesAssigned > 0 ? DipSubscriptionStatus.Locked
                    : DipSubscriptionStatus.NotSetUp;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to read the dedicated IP status of subscription {Id}", subscriptionId);
                info.DipSubscriptionStatus = DipSubscriptionStatus.NotAvailable;
            }

            // The access code and unlocked IP are filled in whatever the status outcome was.
            if (_accessCodes.TryGetValue(subscriptionId, out var code))
            {
                info.AccessCode = code;
            }
            if (_unlockedIps.TryGetValue(subscriptionId, out var ip))
            {
                info.UnlockedLicense = new DipLocation { Ip = ip };
            }
            return info;
        }
    }
}
