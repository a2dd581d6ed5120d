/*
 * Implements the subscriptions contract with empty answers. The deletion calls return null,
 * ExtractXvSubscriptionKrn and GetSubscriptionEntitlements return empty strings, token refresh
 * does nothing and the entitlement search finds no subscriptions.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System.Collections.Generic;
using uniffi.dalnelor_subscriptions;
using System;
using uniffi.kp_token_helpers;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    internal class NoOpSubscriptions : ISubscriptions
    {
        public string ExtractXvSubscriptionKrn(string tokenData)
        {
            return string.Empty;
        }

        public SgConfirmUserDeletionResponse? ConfirmAccountDeletion(string code, string challenge)
        {
            return null;
        }

        public SgCreateUserDeletionResponse? CreateAccountDeletion(DeletionTypeRequest deletionType)
        {
            return null;
        }

        public SgGetUserDeletionStatusResponse? GetAccountDeletionStatus()
        {
            return null;
        }

        public SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns an empty string, not a JSON document, for any id, whereas MockSubscriptions
        /// returns serialized JSON for the same call.
        /// </summary>
        public string GetSubscriptionEntitlements(string subscriptionId)
        {
            return string.Empty;
        }

        public List<string> ListEntitlementNames(string subscriptionId)
        {
            throw new System.NotImplementedException();
        }

        public SmsListSubscriptionsResponse ListSubscriptions()
        {
            throw new System.NotImplementedException();
        }

        public void RefreshSubscriptionToken(string subscriptionId)
        {
        }

        /// <summary>
        /// Returns a new empty list for every product, including Custom products that name their
        /// own entitlements.
        /// </summary>
        public List<string> GetSubscriptionIdsForEntitlements(EntitlementProduct entitlementNames)
        {
            return new List<string>();
        }

        public Dictionary<string, string> GetAllEntitlements()
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> GetAllEntitlementsForceRefresh(bool forceRefresh)
        {
            throw new NotImplementedException();
        }
    }
}
