/*
 * Adapts the token library SDK to two of the app's interfaces: subscription and token lookups, and
 * the whole instance discovery surface. Every member asks the SDK for the matching API object at
 * the moment of the call and forwards its arguments unchanged. The class holds no state of its own
 * beyond the SDK reference, so it can be shared without locking on its side.
 */
using System.Collections.Generic;
using uniffi.dalnelor_instance_discovery;
using uniffi.dalnelor_subscriptions;
using uniffi.kp_token_lib;
using uniffi.dalnelor_speedtest_types;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    /// <summary>
    /// Calls into the token library's APIs as the SDK currently hands them out (so a reset SDK is picked up on the
    /// next call). Failures of the library are thrown to the caller.
    /// </summary>
    internal class TokenApiCaller : ITokenApiCaller, IInstanceDiscovery
    {
        private readonly INorvalinSdk _sdk;

        public TokenApiCaller(INorvalinSdk sdk)
        {
            _sdk = sdk;
        }

        /// <summary>
        /// An expression-bodied property that calls GetInstanceDiscovery on every access, so each
        /// forwarding member below uses the object the SDK returns at that moment rather than one
        /// saved at construction.
        /// </summary>
        private IInstanceDiscovery InstanceDiscovery => _sdk.GetInstanceDiscovery();

        public string ExtractXvSubscriptionKrn(string tokenData) => _sdk.GetSubscriptions().ExtractXvSubscriptionKrn(tokenData);

        public string GetSubscriptionEntitlements(string childSubscriptionId) => _sdk.GetSubscriptions().GetSubscriptionEntitlements(childSubscriptionId);

        public List<string> ListEntitlementNames(string subscriptionId) => _sdk.GetSubscriptions().ListEntitlementNames(subscriptionId);

        /// <summary>
        /// The single name is wrapped in a one-element Custom entitlement product, and the library
        /// answers with the ids of the subscriptions that carry it.
        /// </summary>
        public List<string> SearchEntitlement(string entitlementName) =>
            _sdk.GetSubscriptions().GetSubscriptionIdsForEntitlements(new uniffi.kp_token_helpers.EntitlementProduct.Custom(new List<string> { entitlementName }));

        /// <summary>
        /// Only the subscription part of the library's details response is returned; the rest of
        /// that response is dropped.
        /// </summary>
        public KpMessagesPaymentsCommonV1Subscription GetSubscriptionDetails(string childSubscriptionId) =>
            _sdk.GetSubscriptions().GetSubscriptionDetails(childSubscriptionId).subscription;

        /// <summary>
        /// forceRefresh is passed straight to the library's EnumerateTokens.
        /// </summary>
        public List<TokenSearchResult> EnumerateTokens(bool forceRefresh) => _sdk.GetApiToken().EnumerateTokens(forceRefresh);

        /// <summary>
        /// Returns whatever the library finds for the type and options; DipService reads
        /// tokenString from this result and turns a null result into a null token.
        /// </summary>
        public TokenSearchResult FetchTokenByType(TokenNames tokenType, TokenSearchOptions advancedSearchOptions) =>
            _sdk.GetApiToken().FetchTokenByType(tokenType, advancedSearchOptions);

        /// <summary>
        /// From here to the end, each member is a one-line forward to the current instance
        /// discovery object with the same arguments and return value; the callback given to
        /// PingLocations is passed on as is, not wrapped.
        /// </summary>
        public void CancelOngoingOperation() => InstanceDiscovery.CancelOngoingOperation();
        public void ClearGeolocationCache() => InstanceDiscovery.ClearGeolocationCache();
        public List<ClusterMetrics> CreateSmartLocationMeasurements(string subscriptionId, bool refresh) => InstanceDiscovery.CreateSmartLocationMeasurements(subscriptionId, refresh);
        public SmartLocationConfig GetConfiguration() => InstanceDiscovery.GetConfiguration();
        public ConnectivityStatus GetConnectivityStatus() => InstanceDiscovery.GetConnectivityStatus();
        public DnsIpResult GetDnsIp(string subscriptionId) => InstanceDiscovery.GetDnsIp(subscriptionId);
        public string GetDnsIpOnly(string subscriptionId) => InstanceDiscovery.GetDnsIpOnly(subscriptionId);
        public LocationEndpointsResult GetEndpointsForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols) => InstanceDiscovery.GetEndpointsForProtocols(subscriptionId, locationId, protocols);
        public FullLocationsResult GetFullLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols) => InstanceDiscovery.GetFullLocationsForProtocols(subscriptionId, protocols);
        public FetchLocationsInstancesResponse GetInstances(string subscriptionId, string locationId) => InstanceDiscovery.GetInstances(subscriptionId, locationId);
        public FetchLocationsInstancesResponse GetInstancesForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols) => InstanceDiscovery.GetInstancesForProtocols(subscriptionId, locationId, protocols);
        public List<ServerLocation> GetLocations(string subscriptionId) => InstanceDiscovery.GetLocations(subscriptionId);
        public List<ServerLocation> GetLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols) => InstanceDiscovery.GetLocationsForProtocols(subscriptionId, protocols);
        public Dictionary<PreferredProtocol, RatingCategory> GetPreferredProtocolResults(string locationId) => InstanceDiscovery.GetPreferredProtocolResults(locationId);
        public MethodType? GetRunStatus() => InstanceDiscovery.GetRunStatus();
        public GeoLocation GetUserLocation(LocationMode mode) => InstanceDiscovery.GetUserLocation(mode);
        public bool HasPreferredProtocol(string forLocation) => InstanceDiscovery.HasPreferredProtocol(forLocation);
        public bool HasSmartLocations() => InstanceDiscovery.HasSmartLocations();
        public List<ClusterMetrics> PingLocations(string subscriptionId, InstanceDiscoveryCallbackTrait callback) => InstanceDiscovery.PingLocations(subscriptionId, callback);
        public Ranking RankSmartLocationMeasurements(List<MeasuredCandidate> measurements) => InstanceDiscovery.RankSmartLocationMeasurements(measurements);
        public void SetPreferredProtocolResults(string locationId, Dictionary<PreferredProtocol, RatingCategory> results) => InstanceDiscovery.SetPreferredProtocolResults(locationId, results);
    }
}
