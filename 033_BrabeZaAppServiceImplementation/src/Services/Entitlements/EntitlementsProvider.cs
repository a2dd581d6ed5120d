/*
 * Keeps the set of entitlements for the current activation state and recomputes it each time the
 * Xc client's activation state changes. Each refresh builds a fresh set, swaps it in under a lock,
 * and raises EntitlementChanged with the entitlements that were added or removed. HasEntitlement
 * reads the current set under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Shared.Entitlements;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Services.Entitlements
{
    /// <summary>
    /// The account's entitlements: the VPN itself while the client is activated, and those the subscription
    /// service lists for the account (keys as in <see cref="EntitlementResponse"/>). Refreshed on each activation
    /// state change.
    /// </summary>
    internal class EntitlementsProvider : IEntitlementsProvider
    {
        /// <summary>
        /// Refresh skips any subscription key without an entry here, so a new entitlement key has
        /// no effect until it is added.
        /// </summary>
        private static readonly Dictionary<string, Entitlement> _entitlementKeys = new Dictionary<string, Entitlement>
        {
            ["xv.blk.adlt"] = Entitlement.BlockAdult,
            ["xv.blk.mal"] = Entitlement.BlockMalicious,
            ["xv.blk.trks"] = Entitlement.BlockTrackers,
            ["xv.blk.ads"] = Entitlement.BlockAds,
            ["xv.keys"] = Entitlement.PasswordManager,
            ["xv.vpn"] = Entitlement.Vpn,
            [EntitlementResponse.DipKey] = Entitlement.DedicatedIp,
            ["xv.array.idp.scan"] = Entitlement.IdAlerts,
            ["xv.array.idp.insur1m"] = Entitlement.IdTheftInsurance,
            ["xv.array.pip.removal"] = Entitlement.DataRemoval,
            ["xv.array.cc.mon.exp"] = Entitlement.CreditScanner,
        };

        private readonly ILogger<EntitlementsProvider> _logger;
        private readonly INorvalinSdk _sdk;
        private readonly object _lock = new object();
        private HashSet<Entitlement> _entitlements = new HashSet<Entitlement>();

        public EntitlementsProvider(ILogger<EntitlementsProvider> logger, INorvalinSdk sdk, IXcClientManager xcClientManager)
        {
            _logger = logger;
            _sdk = sdk;
            var client = xcClientManager.GetClient();
            // Subscribing before reading the current state means a change that happens in between
            // still gets refreshed; at worst Refresh runs twice.
            client.ActivationStateChanged += (state, _) => Refresh(state);
            Refresh(client.ActivationState());
        }

        public event Action<List<Entitlement>> EntitlementChanged;

        public bool HasEntitlement(Entitlement entitlement)
        {
            lock (_lock)
            {
                return _entitlements.Contains(entitlement);
            }
        }

        private void Refresh(ActivationState state)
        {
            // Built apart from the field and swapped in whole, so HasEntitlement never sees a
            // half-filled set.
            var entitlements = new HashSet<Entitlement>();
            if (state == ActivationState.Activated)
            {
                entitlements.Add(Entitlement.Vpn);
                // If reading the subscription throws, the set keeps Vpn and any entitlements added
                // before the failure. That partial set then replaces the previous one.
                try
                {
                    foreach (var key in _sdk.GetSubscriptions().GetAllEntitlements().Keys)
                    {
                        if (_entitlementKeys.TryGetValue(key, out var entitlement))
                        {
                            entitlements.Add(entitlement);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Could not read the account's entitlements");
                }
            }

            List<Entitlement> changed;
            lock (_lock)
            {
                // This is the symmetric difference: old {Vpn, BlockAds} and new {Vpn, DedicatedIp}
                // give [DedicatedIp, BlockAds]. A deactivation reports every entitlement that was
                // held.
                changed = entitlements.Except(_entitlements).Concat(_entitlements.Except(entitlements)).ToList();
                _entitlements = entitlements;
            }

            // Raised outside the lock, and only when something changed.
            if (changed.Count > 0)
            {
                EntitlementChanged?.Invoke(changed);
            }
        }
    }
}
