/*
 * Bridges a gRPC app-service client to plain .NET events. On the first successful Start it builds
 * one managed subscription per server stream, forwards each reply to a matching public event, and
 * keeps the subscriptions in a shared bag. Start and Dispose take the same lock and share the
 * started and disposed flags, so Start does its work at most once and never after Dispose. Callers
 * attach handlers to the events, call Start, and later call Dispose to tear every stream down.
 */
using BrabeZa.Common.Shared.Service;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace BrabeZa.AppService.Grpc
{
    /// <inheritdoc cref="IAppServiceEventSink"/>
    /// <summary>
    /// App Service event sink.
    /// </summary>
    public class AppServiceEventSink : IAppServiceEventSink
    {
        #region Properties

        /// <summary>
        /// Supplies the client whose stream methods the subscriptions call; Start asks it for a
        /// client on every call.
        /// </summary>
        private readonly IAppServiceClientFactory _clientFactory;
        /// <summary>
        /// Turns a name and a stream-opening delegate into an IManagedSubscription that raises
        /// NewReply for each reply.
        /// </summary>
        private readonly IManagedSubscriptionFactory _subscriptionFactory;
        /// <summary>
        /// Holds every subscription Start created so Dispose can reach them; only Start adds to it
        /// and nothing removes from it.
        /// </summary>
        private readonly ConcurrentBag<IManagedSubscription> _subscriptions = new ConcurrentBag<IManagedSubscription>();

        /// <summary>
        /// Set once Start has wired and started the subscriptions and never reset, so every later
        /// Start call returns false.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Set by Dispose; Start checks it so that no subscriptions are created after disposal.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Guards both flags and the bag across Start and Dispose, so a Dispose cannot interleave
        /// with a Start that is halfway through wiring.
        /// </summary>
        private readonly object _lock = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of the <see cref="T:BrabeZa.AppService.Grpc.AppServiceEventSink" /> class.
        /// </summary>
        /// <param name="clientFactory">
        /// The <see cref="IAppServiceClientFactory" /> to use.
        /// </param>
        /// <param name="subscriptionFactory">
        /// The <see cref="IManagedSubscriptionFactory" /> to use.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <see cref="clientFactory"/> or <see cref="subscriptionFactory"/> is null.
        /// </exception>
        public AppServiceEventSink(IAppServiceClientFactory clientFactory, IManagedSubscriptionFactory subscriptionFactory)
        {
            // Both arguments are required; the first null one found throws, and no instance is
            // returned.
            if (clientFactory == null) throw new ArgumentNullException(nameof(clientFactory));
            _clientFactory = clientFactory;
            if (subscriptionFactory == null) throw new ArgumentNullException(nameof(subscriptionFactory));
            _subscriptionFactory = subscriptionFactory;
        }

        #endregion

        #region Event Sinks

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<VpnRootReply> VpnRootChanged;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<ConnectionStateReply> VpnConnectionStateChanged;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<DiagnosticsReply> NewDiagnosticsMessage;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<ActivationStateReply> ActivationStateChanged;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<GetSubscriptionReply> SubscriptionChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<bool> ServiceAvailableChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<AppPingReply> PingReceived;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<GetCurrentLocationReply> CurrentLocationChanged;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<GetRecentLocationsReply> RecentLocationsChanged;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<GetSmartLocationReply> SmartLocationChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<GetFavoriteLocationsReply> FavoriteLocationsChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<GetLatestVersionReply> LatestVersionChanged;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<GetInternetReachabilityReply> InternetReachabilityChanged;

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public event Action<GetInAppMessagesReply> InAppMessagesChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<GetServicesStatusReply> ServicesStatusChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<GetParametersReply> ParametersChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<GetAllFeaturesReply> FeaturesChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<UpdatesAvailableReply> UpdatesAvailableChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<GetNativeNotificationsReply> NativeNotificationsChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<GetBrazeInAppMessageReply> BrazeInAppMessageChanged;

        /// <inheritdoc cref="IAppServiceEventSink" />
        public event Action<bool> DedicatedIpStatusChanged;

        #endregion

        #region Public Members

        /// <inheritdoc cref="IAppServiceEventSink"/>
        public bool Start()
        {
            // The client is fetched before the lock is taken, so GetClient runs on every call,
            // even when the sink is already started or disposed and the result goes unused.
            var client = _clientFactory?.GetClient();

            lock (_lock)
            {
                // Work happens only on a call that finds the sink neither started nor disposed and
                // gets a non-null client. A null client leaves everything untouched and returns
                // false, so Start can be called again later.
                if (!_isStarted && !_isDisposed && client != null)
                {
                    // Start our subscriptions
                    var vpnRootSubscription = _subscriptionFactory.Create("AppService->VpnRoot",
                        () => client.GetVpnRootUpdateStream(new VpnRootRequest()));

                    // Each subscription receives a name and a delegate rather than an open stream.
                    // Each delegate captures the client fetched above, so any stream a
                    // subscription opens goes through that one client instance.
                    var connectionStateSubscription = _subscriptionFactory.Create("AppService->ConnectionState",
                        () => client.GetConnectionStateStream(new ConnectionStateRequest()));

                    var activationStateSubscription = _subscriptionFactory.Create("AppService->ActivationState",
                        () => client.GetActivationStateStream(new ActivationStateRequest()));

                    var diagnosticsSubscription = _subscriptionFactory.Create("AppService->Diagnostics",
                        () => client.GetDiagnosticsStream(new DiagnosticsRequest()));

                    var pingSubscription = _subscriptionFactory.Create("AppService->Ping",
                        () => client.Pings(new AppPingRequest()));

                    var getCurrentLocationSubscription = _subscriptionFactory.Create("AppService->CurrentLocation",
                        () => client.GetCurrentLocationStream(new GetCurrentLocationRequest()));

                    var getSubscription = _subscriptionFactory.Create("AppService->Subscription",
                        () => client.GetSubscriptionStream(new GetSubscriptionRequest()));

                    var getRecentLocationsSubscription = _subscriptionFactory.Create("AppService->RecentLocations",
                        () => client.GetRecentLocationsStream(new GetRecentLocationsRequest()));

                    var getSmartLocationsSubscription = _subscriptionFactory.Create("AppService->SmartLocation",
                        () => client.GetSmartLocationStream(new GetSmartLocationRequest()));

                    var getFavoriteLocationsSubscription = _subscriptionFactory.Create("AppService->FavoriteLocations",
                        () => client.GetFavoriteLocationsStream(new GetFavoriteLocationsRequest()));

                    var getLatestVersionSubscription = _subscriptionFactory.Create("AppService->LatestVersion",
                        () => client.GetLatestVersionStream(new GetLatestVersionRequest()));

                    var getInternetReachabilityUpdateSubscription = _subscriptionFactory.Create("AppService->InternetReachability",
                        () => client.GetInternetReachabilityUpdateStream(new GetInternetReachabilityRequest()));

                    var getInAppMessagesSubscription = _subscriptionFactory.Create("AppService->InAppMessages",
                        () => client.GetInAppMessagesStream(new GetInAppMessagesRequest()));

                    var getServicesStatusSubscription = _subscriptionFactory.Create("AppService->ServicesStatus",
                        () => client.GetServicesStatusStream(new GetServicesStatusRequest()));

                    // The features, updates, native notifications, in-app message and dedicated-IP
                    // streams take the protobuf Empty message instead of a dedicated request type.
                    var getAllFeaturesSubscriptions = _subscriptionFactory.Create("AppService->Features",
                        () => client.GetFeaturesStream(new Google.Protobuf.WellKnownTypes.Empty()));

                    var getUpdatesSubscriptions = _subscriptionFactory.Create("AppService->UpdatesAvailable",
                        () => client.UpdatesAvailableStream(new Google.Protobuf.WellKnownTypes.Empty()));

                    var getNativeNotificationsSubscription = _subscriptionFactory.Create("AppService->ContentCards",
                        () => client.GetNativeNotificationsStream(new Google.Protobuf.WellKnownTypes.Empty()));

                    var getBrazeInAppSubscription = _subscriptionFactory.Create("AppService->BrazeInAppMessage",
                        () => client.GetBrazeInAppMessageStream(new Google.Protobuf.WellKnownTypes.Empty()));

                    var getDedicatedIpStatusSubscription = _subscriptionFactory.Create("AppService-> DedicatedIpStatus",
                        () => client.GetDedicatedIpStatusStream(new Google.Protobuf.WellKnownTypes.Empty()));

                    // The request is built once and shared by every invocation of the delegate
                    // below. It lists each ParameterName value, so with an enum of three members
                    // the stream is asked for all three, and a newly added member is requested
                    // without changing this code.
                    var parametersRequest = new GetParametersRequest
                    {
                        // Get all by default.
                        Parameters = { Enum.GetValues(typeof(ParameterName)).Cast<ParameterName>() }
                    };

                    var parametersSubscription = _subscriptionFactory.Create("AppService->Parameters",
                        () => client?.GetParametersStream(parametersRequest));

                    // Hook each subscription up to the appropriate external event handler
                    vpnRootSubscription.NewReply += (reply) => VpnRootChanged?.Invoke(reply);
                    // Handlers are attached before any subscription is started, so replies that
                    // arrive as soon as a stream opens are forwarded. The null-conditional Invoke
                    // drops a reply when nobody has subscribed to that event.
                    connectionStateSubscription.NewReply += (reply) => VpnConnectionStateChanged?.Invoke(reply);
                    activationStateSubscription.NewReply += (reply) => ActivationStateChanged?.Invoke(reply);
                    getSubscription.NewReply += (reply) => SubscriptionChanged?.Invoke(reply);
                    diagnosticsSubscription.NewReply += (reply) => NewDiagnosticsMessage?.Invoke(reply);
                    // The ping subscription feeds two events: its connection-state changes become
                    // ServiceAvailableChanged, while its replies go to PingReceived.
                    pingSubscription.ServiceConnectionChanged += b => ServiceAvailableChanged?.Invoke(b);
                    pingSubscription.NewReply += p => PingReceived?.Invoke(p);
                    getCurrentLocationSubscription.NewReply += reply => CurrentLocationChanged?.Invoke(reply);
                    getRecentLocationsSubscription.NewReply += reply => RecentLocationsChanged?.Invoke(reply);
                    getSmartLocationsSubscription.NewReply += reply => SmartLocationChanged?.Invoke(reply);
                    getFavoriteLocationsSubscription.NewReply += reply => FavoriteLocationsChanged?.Invoke(reply);
                    getLatestVersionSubscription.NewReply += reply => LatestVersionChanged?.Invoke(reply);
                    getInternetReachabilityUpdateSubscription.NewReply += reply => InternetReachabilityChanged?.Invoke(reply);
                    getInAppMessagesSubscription.NewReply += reply => InAppMessagesChanged?.Invoke(reply);
                    getServicesStatusSubscription.NewReply += reply => ServicesStatusChanged?.Invoke(reply);
                    parametersSubscription.NewReply += reply => ParametersChanged?.Invoke(reply);
                    getAllFeaturesSubscriptions.NewReply += reply => FeaturesChanged?.Invoke(reply);
                    getUpdatesSubscriptions.NewReply += reply => UpdatesAvailableChanged?.Invoke(reply);
                    getNativeNotificationsSubscription.NewReply += reply => NativeNotificationsChanged?.Invoke(reply);
                    getBrazeInAppSubscription.NewReply += reply => BrazeInAppMessageChanged?.Invoke(reply);
                    // Only the IsReady flag of the dedicated-IP reply is forwarded, which is why
                    // this event carries a bool rather than the reply message.
                    getDedicatedIpStatusSubscription.NewReply += reply => DedicatedIpStatusChanged?.Invoke(reply.IsReady);

                    // Keep track of these subscriptions so we can dispose them later
                    foreach (var subscription in new IManagedSubscription[]
                    {
                        vpnRootSubscription,
                        connectionStateSubscription,
                        activationStateSubscription,
                        diagnosticsSubscription,
                        pingSubscription,
                        getCurrentLocationSubscription,
                        getSubscription,
                        getRecentLocationsSubscription,
                        getSmartLocationsSubscription,
                        getFavoriteLocationsSubscription,
                        getLatestVersionSubscription,
                        getInternetReachabilityUpdateSubscription,
                        getInAppMessagesSubscription,
                        getServicesStatusSubscription,
                        parametersSubscription,
                        getAllFeaturesSubscriptions,
                        getUpdatesSubscriptions,
                        getNativeNotificationsSubscription,
                        getBrazeInAppSubscription,
                        getDedicatedIpStatusSubscription
                    })
                    {
                        // Twenty subscriptions go into the bag. Because the started flag blocks a
                        // second pass, the bag holds this one set after a successful Start.
                        _subscriptions.Add(subscription);
                    }

                    // Start receiving update events
                    foreach (var subscription in _subscriptions)
                    {
                        // Starting walks the bag rather than the array. A ConcurrentBag does not
                        // promise insertion order, so the streams may start in any order.
                        subscription.Start();
                    }

                    // The sink is marked started only after every subscription's Start has
                    // returned. This call returns true, and every later call falls through to the
                    // false below.
                    _isStarted = true;
                    return _isStarted;
                }
            }
            // Reached when the sink is already started, already disposed, or the factory returned
            // no client.
            return false;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes of any internal resources for this instance.
        /// </summary>
        public void Dispose()
        {
            // Taking the same lock as Start means Dispose waits for a Start in progress and then
            // sees every subscription it added.
            lock (_lock)
            {
                foreach (var subscription in _subscriptions)
                {
                    // The bag is not emptied, so a second Dispose call hands each subscription to
                    // Dispose again. Calling Dispose before Start finds an empty bag and only sets
                    // the flag.
                    subscription.Dispose();
                }

                // From here on Start returns false, so a disposed sink cannot be restarted.
                _isDisposed = true;
            }
            // Tells the runtime not to run a finalizer for this instance, since its subscriptions
            // have already been disposed.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
