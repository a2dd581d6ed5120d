/*
 * Turns three gRPC server streams from one client into managed subscriptions. It re-raises
 * internet reachability replies, network-change replies and the ping subscription's connection
 * state as this class's own events. The constructor only builds and wires the subscriptions, Start
 * starts them, and Dispose releases those that are disposable.
 */
using BrabeZa.Common.Shared.Service;

namespace BrabeZa.SystemService.Grpc
{
    public class SystemServiceEventSink : ISystemServiceEventSink, System.IDisposable
    {
        private readonly SystemService.SystemServiceClient _client;
        private readonly IManagedSubscription<GetInternetReachabilityReply> _internetReachability;
        private readonly IManagedSubscription<GetNetworkChangeUpdateReply> _networkChange;
        private readonly IManagedSubscription<SystemPingReply> _ping;

        public SystemServiceEventSink(ISystemServiceClientFactory systemServiceClientFactory,
            IManagedSubscriptionFactory subscriptionFactory)
        {
            // One client is fetched here and shared by all three subscriptions; each stream
            // factory lambda reads this field whenever the subscription invokes it.
            _client = systemServiceClientFactory.GetClient();
            _internetReachability = subscriptionFactory.Create("SystemService->InternetReachability",
                () => _client.GetInternetReachabilityUpdateStream(new GetInternetReachabilityRequest()));
            _networkChange = subscriptionFactory.Create("SystemService->NetworkChangeUpdate",
                () => _client.GetNetworkChangeUpdateStream(new GetNetworkChangeUpdateRequest()));
            _ping = subscriptionFactory.Create("SystemService->Ping",
                () => _client.Pings(new SystemPingRequest()));

            // The lambdas read the event fields at raise time, so handlers attached after
            // construction still receive replies; with no handler attached, a reply is dropped.
            _internetReachability.NewReply += reply => { InternetReachabilityChanged?.Invoke(reply); };
            _networkChange.NewReply += reply => { NetworkChanged?.Invoke(reply); };
            // Individual ping replies are not forwarded; only the subscription's connection-state
            // flag reaches ServiceAvailableChanged.
            _ping.ServiceConnectionChanged += b => { ServiceAvailableChanged?.Invoke(b); };
        }

        public event System.Action<GetInternetReachabilityReply> InternetReachabilityChanged;
        public event System.Action<GetNetworkChangeUpdateReply> NetworkChanged;
        public event System.Action<bool> ServiceAvailableChanged;

        public void Start()
        {
            _internetReachability.Start();
            _networkChange.Start();
            _ping.Start();
        }

        /// <summary>
        /// Only subscriptions that implement IDisposable are disposed.
        /// </summary>
        public void Dispose()
        {
            (_internetReachability as System.IDisposable)?.Dispose();
            (_networkChange as System.IDisposable)?.Dispose();
            (_ping as System.IDisposable)?.Dispose();
            System.GC.SuppressFinalize(this);
        }
    }
}
