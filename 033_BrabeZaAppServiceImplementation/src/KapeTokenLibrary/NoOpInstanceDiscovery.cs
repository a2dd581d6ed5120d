/*
 * Satisfies the instance discovery contract with fixed, empty answers and no work behind them.
 * Void calls return at once, optional results are null, collections are new and empty, the boolean
 * checks are false, and status queries report Unknown. Results that carry a cache state pair empty
 * content with Expired, so a caller reading that state sees data that is not fresh. No member
 * keeps state, so calls may come in any order, and SetPreferredProtocolResults has no effect on
 * later GetPreferredProtocolResults or HasPreferredProtocol calls.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System.Collections.Generic;
using uniffi.dalnelor_instance_discovery;
using uniffi.dalnelor_speedtest_types;
using uniffi.dalnelor_shared_types;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    internal class NoOpInstanceDiscovery : IInstanceDiscovery
    {
        public void CancelOngoingOperation()
        {
        }

        public void ClearGeolocationCache()
        {
        }

        public List<ClusterMetrics> CreateSmartLocationMeasurements(string subscriptionId, bool refresh)
        {
            return new List<ClusterMetrics>();
        }

        public SmartLocationConfig? GetConfiguration()
        {
            return null;
        }

        public ConnectivityStatus GetConnectivityStatus()
        {
            return ConnectivityStatus.Unknown;
        }

        public DnsIpResult GetDnsIp(string subscriptionId)
        {
            // Pairs an empty address with Expired for every subscription id.
            return new DnsIpResult(string.Empty, CacheState.Expired);
        }

        /// <summary>
        /// Gives the same empty address as GetDnsIp but without the cache state.
        /// </summary>
        public string GetDnsIpOnly(string subscriptionId)
        {
            return string.Empty;
        }

        public LocationEndpointsResult? GetEndpointsForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols)
        {
            return null;
        }

        public FullLocationsResult GetFullLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols)
        {
            // Gives an empty location list marked Expired, whatever protocols are requested.
            return new FullLocationsResult(new List<ServerLocation>(), CacheState.Expired);
        }

        public FetchLocationsInstancesResponse? GetInstances(string subscriptionId, string locationId)
        {
            return null;
        }

        public FetchLocationsInstancesResponse? GetInstancesForProtocols(string subscriptionId, string locationId, List<InstanceProtocol> protocols)
        {
            return null;
        }

        public List<ServerLocation> GetLocations(string subscriptionId)
        {
            return new List<ServerLocation>();
        }

        public List<ServerLocation> GetLocationsForProtocols(string subscriptionId, List<InstanceProtocol> protocols)
        {
            return new List<ServerLocation>();
        }

        public Dictionary<PreferredProtocol, RatingCategory> GetPreferredProtocolResults(string locationId)
        {
            return new Dictionary<PreferredProtocol, RatingCategory>();
        }

        public MethodType? GetRunStatus()
        {
            return null;
        }

        public GeoLocation? GetUserLocation(LocationMode mode)
        {
            return null;
        }

        public bool HasPreferredProtocol(string forLocation)
        {
            return false;
        }

        public bool HasSmartLocations()
        {
            return false;
        }

        /// <summary>
        /// The callback is never invoked, so a caller waiting on it receives no progress, and the
        /// result is an empty list.
        /// </summary>
        public List<ClusterMetrics> PingLocations(string subscriptionId, InstanceDiscoveryCallbackTrait callback)
        {
            return new List<ClusterMetrics>();
        }

        /// <summary>
        /// Returns null for any input, including a non-empty measurement list.
        /// </summary>
        public Ranking? RankSmartLocationMeasurements(List<MeasuredCandidate> measurements)
        {
            return null;
        }

        public void SetPreferredProtocolResults(string locationId, Dictionary<PreferredProtocol, RatingCategory> results)
        {
        }
    }
}
