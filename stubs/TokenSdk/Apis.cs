// Stand-in for the client SDK's C# bindings: the SDK's APIs (authentication, tokens,
// subscriptions, dedicated IP, instance discovery) and the manager that hands them out. Every
// call that needs an API server fails as it does when the server is unreachable
// (ApiRequestException.Network); what the SDK does locally is done here.
using System.Collections.Generic;
using System.Linq;
using uniffi.dalnelor_auth;
using uniffi.dalnelor_configuration;
using uniffi.dalnelor_dip;
using uniffi.dalnelor_instance_discovery;
using uniffi.dalnelor_shared_types;
using uniffi.dalnelor_speedtest_types;
using uniffi.dalnelor_subscriptions;
using uniffi.kp_token_helpers;
using uniffi.kp_token_lib;

namespace uniffi.dalnelor_auth
{
    public record AuthCredentials(string accessToken, string refreshToken, string idToken);

    public interface IAuthApi
    {
        void AuthenticateWithXvLegacyAuthCredentials(AuthCredentials credentials);
    }

    public class AuthApiSafeHandle : FFISafeHandle { }

    public class AuthApi : FFIObject<AuthApiSafeHandle>, IAuthApi
    {
        private readonly Configuration _configuration;

        public AuthApi(Configuration configuration) { _configuration = configuration; }

        /// <summary>Exchanges the VPN account's credentials for the SDK's tokens at the identity
        /// server.</summary>
        public void AuthenticateWithXvLegacyAuthCredentials(AuthCredentials credentials)
        {
            CheckNotDisposed();
            throw _configuration.Unreachable("idp", nameof(AuthenticateWithXvLegacyAuthCredentials));
        }
    }
}

namespace uniffi.dalnelor_dip
{
    public enum DipHealthStatus { Unknown, Healthy, Unhealthy }

    public record DtsDipLocationsItem(string id, string country, string continent, string region, string name, uint availableIps, uint totalIps);

    public record DtsDipLocationsResponse(List<DtsDipLocationsItem> items);

    public record DipStatus(uint totalLicenses, uint licensesAssigned, uint unlockedLicenses, string backupPassword, bool pendingDipAssignment);

    public record DipLightwayConfiguration(string host, ushort port, ProtocolTransport transport);

    public record DtsGetProtocolConfigurationsResponse(List<DipLightwayConfiguration> configurations);

    public interface IDipApi
    {
        void AssignNewDip(string subscriptionId, string locationId);
        void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword);
        DtsDipLocationsResponse GetAvailableDipLocations(string subscriptionId);
        string GetBackupPassword(string subscriptionId);
        DipHealthStatus GetDipHealth(string subscriptionId, string ip);
        DipStatus GetDipStatus(string subscriptionId);
        DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip);
        List<string> RenewDips(string subscriptionId);
        List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword);
    }

    public class DipApiSafeHandle : FFISafeHandle { }

    /// <summary>Dedicated IPs: all held by the DIP (dts) and backup (bts) services.</summary>
    public class DipApi : FFIObject<DipApiSafeHandle>, IDipApi
    {
        private readonly Configuration _configuration;

        public DipApi(Configuration configuration) { _configuration = configuration; }

        private System.Exception Unreachable(string service, string call)
        {
            CheckNotDisposed();
            return _configuration.Unreachable(service, call);
        }

        public void AssignNewDip(string subscriptionId, string locationId) => throw Unreachable("dts", nameof(AssignNewDip));
        public void ChangeBackupPassword(string subscriptionId, string oldBackupEncryptionPassword, string newBackupEncryptionPassword) => throw Unreachable("bts", nameof(ChangeBackupPassword));
        public DtsDipLocationsResponse GetAvailableDipLocations(string subscriptionId) => throw Unreachable("dts", nameof(GetAvailableDipLocations));
        public string GetBackupPassword(string subscriptionId) => throw Unreachable("bts", nameof(GetBackupPassword));
        public DipHealthStatus GetDipHealth(string subscriptionId, string ip) => throw Unreachable("dts", nameof(GetDipHealth));
        public DipStatus GetDipStatus(string subscriptionId) => throw Unreachable("dts", nameof(GetDipStatus));
        public DtsGetProtocolConfigurationsResponse GetProtocolConfigurations(string subscriptionId, string ip) => throw Unreachable("dts", nameof(GetProtocolConfigurations));
        public List<string> RenewDips(string subscriptionId) => throw Unreachable("dts", nameof(RenewDips));
        public List<string> RestoreDips(string subscriptionId, string backupEncryptionPassword) => throw Unreachable("bts", nameof(RestoreDips));
    }
}

namespace uniffi.kp_token_helpers
{
    /// <summary>The products whose entitlements a subscription search looks for.</summary>
    public record EntitlementProduct
    {
        public record Dip() : EntitlementProduct;
        public record Custom(List<string> values) : EntitlementProduct;
    }
}

namespace uniffi.dalnelor_subscriptions
{
    public record SmsGetSubscriptionDetailsResponse(KpMessagesPaymentsCommonV1Subscription subscription);

    public record SmsListSubscriptionsResponse(List<KpMessagesPaymentsCommonV1Subscription> subscriptions);

    public enum DeletionTypeRequest { Immediate, Scheduled }

    public record SgCreateUserDeletionResponse(string challenge);

    public record SgConfirmUserDeletionResponse(string status);

    public record SgGetUserDeletionStatusResponse(string status);

    public interface ISubscriptions
    {
        string ExtractXvSubscriptionKrn(string tokenData);
        SgConfirmUserDeletionResponse ConfirmAccountDeletion(string code, string challenge);
        SgCreateUserDeletionResponse CreateAccountDeletion(DeletionTypeRequest deletionType);
        SgGetUserDeletionStatusResponse GetAccountDeletionStatus();
        SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId);
        string GetSubscriptionEntitlements(string subscriptionId);
        List<string> ListEntitlementNames(string subscriptionId);
        SmsListSubscriptionsResponse ListSubscriptions();
        void RefreshSubscriptionToken(string subscriptionId);
        List<string> GetSubscriptionIdsForEntitlements(EntitlementProduct entitlementNames);
        Dictionary<string, string> GetAllEntitlements();
        Dictionary<string, string> GetAllEntitlementsForceRefresh(bool forceRefresh);
    }

    public class SubscriptionsSafeHandle : FFISafeHandle { }

    /// <summary>Subscriptions (sms), their entitlement tokens (verified against the jwks keys)
    /// and account deletion (sg).</summary>
    public class Subscriptions : FFIObject<SubscriptionsSafeHandle>, ISubscriptions
    {
        private readonly Configuration _configuration;

        public Subscriptions(Configuration configuration) { _configuration = configuration; }

        private System.Exception Unreachable(string service, string call)
        {
            CheckNotDisposed();
            return _configuration.Unreachable(service, call);
        }

        public string ExtractXvSubscriptionKrn(string tokenData) => throw Unreachable("jwks", nameof(ExtractXvSubscriptionKrn));
        public SgConfirmUserDeletionResponse ConfirmAccountDeletion(string code, string challenge) => throw Unreachable("sg", nameof(ConfirmAccountDeletion));
        public SgCreateUserDeletionResponse CreateAccountDeletion(DeletionTypeRequest deletionType) => throw Unreachable("sg", nameof(CreateAccountDeletion));
        public SgGetUserDeletionStatusResponse GetAccountDeletionStatus() => throw Unreachable("sg", nameof(GetAccountDeletionStatus));
        public SmsGetSubscriptionDetailsResponse GetSubscriptionDetails(string subscriptionId) => throw Unreachable("sms", nameof(GetSubscriptionDetails));
        public string GetSubscriptionEntitlements(string subscriptionId) => throw Unreachable("sms", nameof(GetSubscriptionEntitlements));
        public List<string> ListEntitlementNames(string subscriptionId) => throw Unreachable("sms", nameof(ListEntitlementNames));
        public SmsListSubscriptionsResponse ListSubscriptions() => throw Unreachable("sms", nameof(ListSubscriptions));
        public void RefreshSubscriptionToken(string subscriptionId) => throw Unreachable("sms", nameof(RefreshSubscriptionToken));
        public List<string> GetSubscriptionIdsForEntitlements(EntitlementProduct entitlementNames) => throw Unreachable("sms", nameof(GetSubscriptionIdsForEntitlements));
        public Dictionary<string, string> GetAllEntitlements() => throw Unreachable("sms", nameof(GetAllEntitlements));
        public Dictionary<string, string> GetAllEntitlementsForceRefresh(bool forceRefresh) => throw Unreachable("sms", nameof(GetAllEntitlementsForceRefresh));
    }
}

namespace uniffi.kp_token_lib
{
    public record KpMessagesPaymentsCommonV1Subscription(string id, string customerId, string currentTermEnd, string parentSubscriptionId);

    public enum TokenNames { EtUnknown, Cat, Dat, WireguardSetup }

    public record WireguardAuthMetaData(string clientPrivateKey, string clientPublicKey, string internalIp, string psk, string serverPublicKey);

    public record TokenMetaData(WireguardAuthMetaData wireguardAuth);

    public record TokenSearchOptions(string krn, string audience, EndpointConfiguration endpointConfiguration, bool forceRefresh);

    public record TokenSearchResult(string tokenString, string error, TokenMetaData tokenMetaData, TokenNames tokenType);

    public interface ITokenApi
    {
        SmsListSubscriptionsResponse ListSubscriptions();
        List<TokenSearchResult> EnumerateTokens(bool forceRefresh);
        TokenSearchResult FetchTokenByType(TokenNames tokenType, TokenSearchOptions advancedSearchOptions);
    }

    public class TokenApiSafeHandle : FFISafeHandle { }

    /// <summary>The tokens the SDK holds; new ones are issued by the token (cat) service.</summary>
    public class TokenApi : FFIObject<TokenApiSafeHandle>, ITokenApi
    {
        private readonly Configuration _configuration;

        public TokenApi(Configuration configuration) { _configuration = configuration; }

        private System.Exception Unreachable(string service, string call)
        {
            CheckNotDisposed();
            return _configuration.Unreachable(service, call);
        }

        public SmsListSubscriptionsResponse ListSubscriptions() => throw Unreachable("sms", nameof(ListSubscriptions));

        /// <summary>The tokens held, or with forceRefresh those the token service issues anew.
        /// None is held: the token service never issued one.</summary>
        public List<TokenSearchResult> EnumerateTokens(bool forceRefresh)
        {
            // Without forceRefresh no server is asked, so an empty list comes back instead of an
            // error. With it, the disposal check inside Unreachable still runs first, so a
            // disposed object reports disposal rather than the network error.
            if (forceRefresh)
                throw Unreachable("cat", nameof(EnumerateTokens));
            CheckNotDisposed();
            return new List<TokenSearchResult>();
        }

        public TokenSearchResult FetchTokenByType(TokenNames tokenType, TokenSearchOptions advancedSearchOptions) => throw Unreachable("cat", nameof(FetchTokenByType));
    }
}

namespace uniffi.dalnelor_instance_discovery
{
    public enum CacheState { Fresh, Stale, Expired }

    public enum ConnectivityStatus { Unknown, Online, Offline }

    public enum InstanceProtocol { Lightway, OpenVpn, WireGuard }

    public enum MethodType { Ping, Measurement }

    public enum LocationMode { Cached, Live }

    public record ServerLocation(string id, string name, string countryCode);

    public record FetchLocationsInstancesResponse(List<EndpointConfiguration> endpoints);

    public record LocationEndpointsResult(string locationId, List<EndpointConfiguration> endpoints, CacheState cacheState);

    public record FullLocationsResult(List<ServerLocation> locations, CacheState cacheState);

    public record DnsIpResult(string ip, CacheState cacheState);

    public record SmartLocationConfig(uint candidateCount);

    public record ClusterMetrics(string locationId, uint latencyMs);

    public record MeasuredCandidate(string locationId, uint latencyMs);

    public record Ranking(List<string> locationIds);

    public record GeoLocation(string countryCode, double latitude, double longitude);

    /// <summary>Told of each location pinged.</summary>
    public interface InstanceDiscoveryCallbackTrait
    {
        void OnLocationPinged(ClusterMetrics metrics);
    }

    public interface IInstanceDiscovery
    {
        void CancelOngoingOperation();
        void ClearGeolocationCache();
        List<ClusterMetrics> CreateSmartLocationMeasurements(string subscriptionId, bool refresh);
        SmartLocationConfig GetConfiguration();
        ConnectivityStatus GetConnectivityStatus();
        DnsIpResult GetDnsIp(string subscriptionId);
        string GetDnsIpOnly(string subscriptionId);
        LocationEndpointsResult GetEndpointsForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols);
        FullLocationsResult GetFullLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols);
        FetchLocationsInstancesResponse GetInstances(string subscriptionId, string locationId);
        FetchLocationsInstancesResponse GetInstancesForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols);
        List<ServerLocation> GetLocations(string subscriptionId);
        List<ServerLocation> GetLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols);
        Dictionary<PreferredProtocol, RatingCategory> GetPreferredProtocolResults(string locationId);
        MethodType? GetRunStatus();
        GeoLocation GetUserLocation(LocationMode mode);
        bool HasPreferredProtocol(string forLocation);
        bool HasSmartLocations();
        List<ClusterMetrics> PingLocations(string subscriptionId, InstanceDiscoveryCallbackTrait callback);
        Ranking RankSmartLocationMeasurements(List<MeasuredCandidate> measurements);
        void SetPreferredProtocolResults(string locationId, Dictionary<PreferredProtocol, RatingCategory> results);
    }

    public class InstanceDiscoverySafeHandle : FFISafeHandle { }

    /// <summary>VPN locations and their servers, from the instance-discovery service; the
    /// measurements and preferred protocols are kept locally.</summary>
    public class InstanceDiscovery : FFIObject<InstanceDiscoverySafeHandle>, IInstanceDiscovery
    {
        private readonly Configuration _configuration;
        private readonly Dictionary<string, Dictionary<PreferredProtocol, RatingCategory>> _preferredProtocols = new Dictionary<string, Dictionary<PreferredProtocol, RatingCategory>>();

        public InstanceDiscovery(Configuration configuration) { _configuration = configuration; }

        private System.Exception Unreachable(string call)
        {
            CheckNotDisposed();
            return _configuration.Unreachable("instance-discovery", call);
        }

        public void CancelOngoingOperation() => CheckNotDisposed();
        public void ClearGeolocationCache() => CheckNotDisposed();
        public List<ClusterMetrics> CreateSmartLocationMeasurements(string subscriptionId, bool refresh) => throw Unreachable(nameof(CreateSmartLocationMeasurements));
        /// <summary>
        /// No smart-location configuration is held here, so this gives null whatever was
        /// configured. Likewise, the connectivity status is always Unknown, HasSmartLocations is
        /// always false and the run status is always null.
        /// </summary>
        public SmartLocationConfig GetConfiguration() { CheckNotDisposed(); return null; }
        public ConnectivityStatus GetConnectivityStatus() { CheckNotDisposed(); return ConnectivityStatus.Unknown; }
        public DnsIpResult GetDnsIp(string subscriptionId) => throw Unreachable(nameof(GetDnsIp));
        public string GetDnsIpOnly(string subscriptionId) => throw Unreachable(nameof(GetDnsIpOnly));
        public LocationEndpointsResult GetEndpointsForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols) => throw Unreachable(nameof(GetEndpointsForProtocols));
        public FullLocationsResult GetFullLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols) => throw Unreachable(nameof(GetFullLocationsForProtocols));
        public FetchLocationsInstancesResponse GetInstances(string subscriptionId, string locationId) => throw Unreachable(nameof(GetInstances));
        public FetchLocationsInstancesResponse GetInstancesForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols) => throw Unreachable(nameof(GetInstancesForProtocols));
        public List<ServerLocation> GetLocations(string subscriptionId) => throw Unreachable(nameof(GetLocations));
        public List<ServerLocation> GetLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols) => throw Unreachable(nameof(GetLocationsForProtocols));

        public Dictionary<PreferredProtocol, RatingCategory> GetPreferredProtocolResults(string locationId)
        {
            CheckNotDisposed();
            // A location never set gives a new empty dictionary rather than null. A stored one is
            // handed out as a copy, so edits by the caller do not reach the stored results. A null
            // locationId makes the dictionary lookup throw ArgumentNullException.
            return _preferredProtocols.TryGetValue(locationId, out var results) ? new Dictionary<PreferredProtocol, RatingCategory>(results) : new Dictionary<PreferredProtocol, RatingCategory>();
        }

        public MethodType? GetRunStatus() { CheckNotDisposed(); return null; }
        public GeoLocation GetUserLocation(LocationMode mode) => throw Unreachable(nameof(GetUserLocation));
        public bool HasPreferredProtocol(string forLocation) { CheckNotDisposed(); return _preferredProtocols.ContainsKey(forLocation); }
        public bool HasSmartLocations() { CheckNotDisposed(); return false; }
        public List<ClusterMetrics> PingLocations(string subscriptionId, InstanceDiscoveryCallbackTrait callback) => throw Unreachable(nameof(PingLocations));

        /// <summary>Orders the measured locations by latency, fastest first.</summary>
        public Ranking RankSmartLocationMeasurements(List<MeasuredCandidate> measurements)
        {
            CheckNotDisposed();
            // Null and empty input both give null rather than an empty Ranking, so callers must
            // check for null.
            if (measurements == null || measurements.Count == 0)
                return null;
            // OrderBy is stable, so equal latencies keep their input order, and Distinct keeps a
            // location only where it first appears. For example, a at 30 ms, b at 10 ms and a
            // again at 5 ms sort to a, b, a and give the ranking a, b.
            return new Ranking(measurements.OrderBy(m => m.latencyMs).Select(m => m.locationId).Distinct().ToList());
        }

        public void SetPreferredProtocolResults(string locationId, Dictionary<PreferredProtocol, RatingCategory> results)
        {
            CheckNotDisposed();
            // The results are copied, so later changes to the caller's dictionary are not seen,
            // and a second call for the same location replaces the earlier results. Null results
            // throw ArgumentNullException from the dictionary constructor.
            _preferredProtocols[locationId] = new Dictionary<PreferredProtocol, RatingCategory>(results);
        }
    }
}

namespace dalnelor_manager
{
    public interface ISdkManager
    {
        ITokenApi Tokens();
        ISubscriptions Subscriptions();
        IAuthApi Authentication();
        IDipApi Dip();
        IInstanceDiscovery InstanceDiscovery();
    }

    /// <summary>Makes the SDK's APIs over one configuration.</summary>
    public class SdkManager : ISdkManager
    {
        private readonly TokenApi _tokens;
        private readonly Subscriptions _subscriptions;
        private readonly AuthApi _authentication;
        private readonly DipApi _dip;
        private readonly InstanceDiscovery _instanceDiscovery;

        public SdkManager(Configuration configuration)
        {
            // All five APIs keep the same Configuration object. Settings made on it later, such as
            // a new Domains or log callback, therefore show up in each API's Unreachable errors
            // and logging.
            _tokens = new TokenApi(configuration);
            _subscriptions = new Subscriptions(configuration);
            _authentication = new AuthApi(configuration);
            _dip = new DipApi(configuration);
            _instanceDiscovery = new InstanceDiscovery(configuration);
        }

        public ITokenApi Tokens() => _tokens;
        public ISubscriptions Subscriptions() => _subscriptions;
        public IAuthApi Authentication() => _authentication;
        public IDipApi Dip() => _dip;
        public IInstanceDiscovery InstanceDiscovery() => _instanceDiscovery;
    }
}

namespace ClientSDK
{
    /// <summary>Loads the SDK's native library before first use. The stand-in's SDK is managed
    /// code: there is nothing to load or free.</summary>
    public class LibraryLoader
    {
        public void LoadSdk() { }

        public void FreeSdk() { }
    }
}
