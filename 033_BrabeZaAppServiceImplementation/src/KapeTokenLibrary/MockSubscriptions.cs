/*
 * Serves subscription and entitlement queries from mock settings instead of a live service. Each
 * lookup reads the current TokenLibrarySettings through the options wrapper, so it sees whatever
 * Subscriptions list that wrapper holds at call time. GetSubscriptionEntitlements finds one
 * subscription by id and turns its entitlement flags into a JSON document.
 * GetSubscriptionIdsForEntitlements maps the requested product to entitlement names, searches the
 * configured subscriptions once per name and merges the ids without duplicates.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using uniffi.kp_token_lib;
using BrabeZa.AppService.Implementation.Services.Entitlements;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using uniffi.dalnelor_subscriptions;
using uniffi.kp_token_helpers;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    [ExcludeFromCodeCoverage]
    internal class MockSubscriptions : ISubscriptions
    {
        private readonly IOptions<TokenLibrarySettings> _options;

        public MockSubscriptions(IOptions<TokenLibrarySettings> options)
        {
            _options = options;
        }
        
        /// <summary>
        /// Returns the same fixed string for any tokenData, without parsing it.
        /// </summary>
        public string ExtractXvSubscriptionKrn(string tokenData)
        {
            return "1";
        }

        public SgConfirmUserDeletionResponse ConfirmAccountDeletion(string code, string challenge)
        {
            throw new NotImplementedException();
        }

        public SgCreateUserDeletionResponse CreateAccountDeletion(DeletionTypeRequest deletionType)
        {
            throw new NotImplementedException();
        }

        public SgGetUserDeletionStatusResponse GetAccountDeletionStatus()
        {
            throw new NotImplementedException();
        }

        public SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId)
        {
            throw new NotImplementedException();
        }

        public string GetSubscriptionEntitlements(string subscriptionId)
        {
            // An unknown id or a subscription with null Entitlements falls back to a default
            // EntitlementsMock, so a response is still produced, carrying whatever flags that
            // default holds.
            var entitlements = GetSubscription(subscriptionId)?.Entitlements ?? new TokenLibrarySettings.EntitlementsMock();

            // Each true flag becomes an empty object, which serializes as {}, and each false flag
            // becomes null; for example, Dip true and the rest false gives {} for Dip and null for
            // the other three.
            return JsonConvert.SerializeObject(new EntitlementResponse
            {
                Dip = entitlements.Dip ? new object() : null,
                IdAlerts = entitlements.IdAlerts ? new object() : null,
                IdTheftInsurance = entitlements.IdTheftInsurance ? new object() : null,
                DataRemoval = entitlements.DataRemoval ? new object() : null,
            });
        }

        public List<string> ListEntitlementNames(string subscriptionId)
        {
            throw new NotImplementedException();
        }

        public SmsListSubscriptionsResponse ListSubscriptions()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does nothing, so callers can request a refresh without any effect on the mock data.
        /// </summary>
        public void RefreshSubscriptionToken(string subscriptionId)
        {
        }

        public List<string> GetSubscriptionIdsForEntitlements(EntitlementProduct entitlementNames)
        {
            // Custom products supply their own names, and Dip maps to the single name
            // "xv.vpn.dip"; any other product yields no names and so an empty result.
            var entitlements = entitlementNames is EntitlementProduct.Custom customEntitlements
                ? customEntitlements.values
                : (entitlementNames is EntitlementProduct.Dip ? new List<string> { "xv.vpn.dip" }  : new List<string>());

            // Example: Custom ["xv.vpn.dip", "xv.array.idp.scan"] with subscription "a" holding
            // both flags returns ["a"] twice, and Distinct reduces that to ["a"].
            return entitlements
                .SelectMany<string, string>(SearchEntitlement)
                .Distinct()
                .ToList();
        }

        public Dictionary<string, string> GetAllEntitlements()
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> GetAllEntitlementsForceRefresh(bool forceRefresh)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keeps subscriptions whose flag for the given name is true, in settings order. Unknown
        /// names match nothing, and a subscription with null Entitlements never matches.
        /// </summary>
        private List<string> SearchEntitlement(string entitlementName)
        {
            return GetSettings()
                .Subscriptions
                .Where(x => entitlementName switch
                {
                    "xv.vpn.dip" => x.Entitlements?.Dip ?? false,
                    "xv.array.idp.scan" => x.Entitlements?.IdAlerts ?? false,
                    "xv.array.idp.insur1m" => x.Entitlements?.IdTheftInsurance ?? false,
                    "xv.array.pip.removal" => x.Entitlements?.DataRemoval ?? false,
                    "xv.array.cc.mon.exp" => x.Entitlements?.CreditScanner ?? false,
                    _ => false
                })
                .Select(x => x.Id)
                .ToList();
        }

        /// <summary>
        /// Exact id match; when ids repeat, the first entry wins, and null is returned when none
        /// matches.
        /// </summary>
        private TokenLibrarySettings.SubscriptionMock GetSubscription(string id)
        {
            return GetSettings()
                .Subscriptions
                .FirstOrDefault(x => x.Id == id);
        }
        
        private TokenLibrarySettings GetSettings()
        {
            return _options.Value;
        }
    }
}
