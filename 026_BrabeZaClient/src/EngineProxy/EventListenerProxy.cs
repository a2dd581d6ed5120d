/*
 * Turns an app-service event sink and several proxy streams into one stream of named Event
 * objects, plus a separate connection-status stream. The constructor builds both pipelines but
 * nothing flows until Start. Status goes through a one-item replay subject, so late subscribers
 * get the latest value. Events are published as a connectable observable, so Start's Connect
 * attaches every source at once. Start pushes true into _started, connects, binds the dependent
 * services and then starts the sink. Stop pushes false (status becomes Stopped) and disposes the
 * connection and the sink. Both outgoing streams are observed on the sync context's default
 * scheduler.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter.Services.Parameters;
using BrabeZa.Client.Proteus.Adapter.Services.Updates;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Utils;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.EngineProxy
{
    public class EventListenerProxy : IJsonRpcEventsListener
    {
        private static readonly ILog Log = LogManager.GetLogger<EventListenerProxy>();

        private readonly IAppServiceEventSink _eventSink;
        private readonly IStateProxy _stateProxy;
        private readonly ISyncContext _syncContext;
        private readonly ISubscriptionProxy _subscriptionProxy;
        private readonly ILatestAppProxy _latestAppProxy;
        private readonly ILocationProxy _locationProxy;
        private readonly IInternetReachabilityProxy _internetReachabilityProxy;
        private readonly IFeatureProxy _featureProxy;
        private readonly IInAppMessagesService _inAppMessagesService;
        private readonly IParameterService _parameterService;
        private readonly IAutoUpdateService _autoUpdateService;
        private readonly IBrazeServiceProxy _brazeServiceProxy;
        private readonly IDipStateProxy _dipStateProxy;

        /// <summary>
        /// Plain subject with no initial value: until Start or Stop is called, BindStatus emits
        /// nothing and Status has no value to replay.
        /// </summary>
        private readonly Subject<bool> _started = new Subject<bool>();
        /// <summary>
        /// Buffer size 1 keeps only the most recent status, which each new subscriber receives at
        /// once.
        /// </summary>
        private readonly ReplaySubject<EventListenerStatus> _statusSubject = new ReplaySubject<EventListenerStatus>(1);
        /// <summary>
        /// Connectable so that all subscribers to Events share one subscription to the underlying
        /// sources.
        /// </summary>
        private readonly IConnectableObservable<Event> _events;
        /// <summary>
        /// Result of Connect; null until Start runs, and disposing it detaches the merged sources.
        /// </summary>
        private IDisposable _eventsSubscription;

        public EventListenerProxy(IAppServiceEventSink eventSink, IStateProxy stateProxy, ISyncContext syncContext,
            ISubscriptionProxy subscriptionProxy, ILatestAppProxy latestAppProxy, ILocationProxy locationProxy,
            IInternetReachabilityProxy internetReachabilityProxy, IPreferencesProxy preferencesProxy,
            IFeatureProxy featureProxy, IInAppMessagesService inAppMessagesService, IParameterService parameterService,
            IAutoUpdateService autoUpdateService, IBrazeServiceProxy brazeServiceProxy, IDipStateProxy dipStateProxy)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _stateProxy = stateProxy ?? throw new ArgumentNullException(nameof(stateProxy));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _subscriptionProxy = subscriptionProxy ?? throw new ArgumentNullException(nameof(subscriptionProxy));
            _latestAppProxy = latestAppProxy ?? throw new ArgumentNullException(nameof(latestAppProxy));
            _locationProxy = locationProxy ?? throw new ArgumentNullException(nameof(locationProxy));
            _internetReachabilityProxy = internetReachabilityProxy ?? throw new ArgumentNullException(nameof(internetReachabilityProxy));
            _featureProxy = featureProxy ?? throw new ArgumentNullException(nameof(featureProxy));
            _inAppMessagesService = inAppMessagesService ?? throw new ArgumentNullException(nameof(inAppMessagesService));
            _parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
            _autoUpdateService = autoUpdateService;
            _brazeServiceProxy = brazeServiceProxy ?? throw new ArgumentNullException(nameof(brazeServiceProxy));
            _dipStateProxy = dipStateProxy;

            // The status pipeline is subscribed here for the object's lifetime and feeds the
            // replay subject, so Status works across repeated Start/Stop cycles.
            BindStatus().ObserveOn(_syncContext.DefaultScheduler).Subscribe(_statusSubject);
            // Publish defers subscribing to the sources until Connect in Start, so changes raised
            // before Start are not turned into events.
            _events = BindEvents().Publish();
            Events = _events.ObserveOn(_syncContext.DefaultScheduler);
        }

        public IObservable<Event> Events { get; }

        public IObservable<EventListenerStatus> Status => _statusSubject;

        public void Dispose()
        {
        }

        /// <summary>
        /// Connect runs before _eventSink.Start so the FromEvent handlers are already attached when
        /// the sink starts raising events; otherwise the first events would be lost.
        /// </summary>
        public void Start()
        {
            _started.OnNext(true);
            _eventsSubscription = _events.Connect();
            _parameterService.Bind();
            _inAppMessagesService.Bind();
            _autoUpdateService.Bind();
            _brazeServiceProxy.Bind();
            _dipStateProxy.Bind();
            _eventSink.Start();
        }

        /// <summary>
        /// Pushing false makes the status pipeline emit Stopped; _eventsSubscription is
        /// null-checked because Stop may come before Start. The cast throws InvalidCastException if
        /// the sink does not implement IDisposable.
        /// </summary>
        public void Stop()
        {
            _started.OnNext(false);
            _eventsSubscription?.Dispose();
            ((IDisposable)_eventSink).Dispose();
        }

        /// <summary>
        /// Maps the started flag to a status: Stopped while stopped, otherwise Connected or
        /// Connecting depending on sink availability and the reported service status.
        /// </summary>
        private IObservable<EventListenerStatus> BindStatus()
        {
            // StartWith gives CombineLatest a first value, since it emits only after every source
            // has produced one; without it, status would stay silent until the sink raised both
            // events.
            var serverAvailabilityChanges = Observable.FromEvent<bool>(
                x => _eventSink.ServiceAvailableChanged += x,
                x => _eventSink.ServiceAvailableChanged -= x
            ).StartWith(false);

            // A default reply has both service flags false, so the initial combined status is
            // Connecting.
            var servicesStatusChanges = Observable.FromEvent<GetServicesStatusReply>(
                x => _eventSink.ServicesStatusChanged += x,
                x => _eventSink.ServicesStatusChanged -= x
            ).StartWith(new GetServicesStatusReply());

            // Example: available true, VpnServiceUp true, SysServiceUp false gives Connecting;
            // only all three true gives Connected.
            var connectionStatus = serverAvailabilityChanges
                .CombineLatest(servicesStatusChanges)
                .Select(evt => evt.Item1 && evt.Item2.VpnServiceUp && evt.Item2.SysServiceUp
                    ? EventListenerStatus.Connected
                    : EventListenerStatus.Connecting);

            // DistinctUntilChanged makes a second Start or Stop in a row emit nothing new.
            return _started
                .DistinctUntilChanged()
                .SwitchTo(started => started
                    ? connectionStatus
                    : Observable.Return(EventListenerStatus.Stopped)
                );
        }

        /// <summary>
        /// Each source is mapped to an Event with a fixed Name, the local time and one payload slot
        /// filled, and all are merged. Because this runs in the constructor, the ping handler below
        /// is attached immediately rather than on Connect.
        /// </summary>
        private IObservable<Event> BindEvents()
        {
            // Log-only handler that is never detached and does not feed the event stream.
            _eventSink.PingReceived += reply => Log.Debug("Ping: " + reply.Message);


            // Carries no location payload: EventData is left empty and only the name signals the
            // change.
            var connectionStatusEvents = _locationProxy.Locations.Do(
                    x => Log.Debug($"Locations changed: {x?.Locations?.Count} locations"))
                .Select(stateChangedData => new Event
                {
                    Name = "VPNClustersUpdated",
                    Time = DateTime.Now,
                    Data = new EventData()
                });

            var subscriptionEvents = _subscriptionProxy.Subscription.Do(
                    x => Log.Debug($"Subscription changed: {x?.Status}"))
                .Select(subscription => new Event
                {
                    Name = "SubscriptionChanged",
                    Time = DateTime.Now,
                    Data = new EventData
                    {
                        SubscriptionChangedData = subscription
                    }
                });

            // Passes each state change through unchanged as the ServiceStateChangedData payload.
            var serviceStateEvents = _stateProxy.State.Do(
                    x => Log.Debug($"ServiceStateChanged: {x?.Newstate} {x?.ReasonType}"))
                .Select(stateChangedData => new Event
                {
                    Name = "ServiceStateChanged",
                    Time = DateTime.Now,
                    Data = new EventData
                    {
                        ServiceStateChangedData = stateChangedData
                    }
                });

            // A second subscription chain over _stateProxy.State, so each state change is logged
            // and timestamped separately here. It emits a zero-progress ConnectionProgressChanged
            // only for an Unknown-to-Connecting transition.
            var connectingStateEvents = serviceStateEvents
                .Where(x => x.Data.ServiceStateChangedData.Newstate == ServiceStatusEnum.ServiceStateConnecting &&
                            x.Data.ServiceStateChangedData.Oldstate == ServiceStatusEnum.ServiceStateUnknown)
                .Select(x => new Event
                {
                    Name = "ConnectionProgressChanged",
                    Time = DateTime.Now,
                    Data = new EventData
                    {
                        ConnectionProgressData = new ConnectionProgressData
                        {
                            Progress = 0,
                            SlowConnectAttempts = false,
                            CurrentLocation = null
                        }
                    }
                });

            // Only the reply's Place is copied into the event payload.
            var selectedLocationsEvents = Observable.FromEvent<GetCurrentLocationReply>(
                    x => _eventSink.CurrentLocationChanged += x,
                    x => _eventSink.CurrentLocationChanged -= x)
                .Do(x => Log.Debug("CurrentLocationChanged"))
                .Select(locationReply => new Event
                {
                    Name = "SelectedLocationChanged",
                    Time = DateTime.Now,
                    Data = new EventData
                    {
                        SelectedLocationChangedData = new SelectedLocationChangedData
                        {
                            Place = locationReply.Place
                        }
                    }
                });

            // The cluster id is the location's Id converted to a string.
            var smartLocationEvents = Observable.FromEvent<GetSmartLocationReply>(
                    x => _eventSink.SmartLocationChanged += x,
                    x => _eventSink.SmartLocationChanged -= x)
                .Do(x => Log.Debug("SmartLocationChanged"))
                .Select(locationReply => new Event()
                {
                    Name = "SmartLocationChanged",
                    Time = DateTime.Now,
                    Data = new EventData
                    {
                        SmartLocationChangedData = new SmartLocationChangedData
                        {
                            SmartLocation = new SmartLocation
                            {
                                ClusterID = locationReply.Location.Id.ToString()
                            }
                        }
                    }
                });

            var latestAppEvents = _latestAppProxy.LatestAppData.Do(
                    x => Log.Debug("LatestVersionChanged"))
                .Select(latestAppData => new Event
                {
                    Name = "LatestAppChanged",
                    Time = DateTime.Now,
                    Data = new EventData
                    {
                        LatestAppChangedData = latestAppData
                    }
                });

            // The reachability data is forwarded unchanged as the payload.
            var internetReachabilityEvents = _internetReachabilityProxy.WaitForNetworkReadyData.Do(
                    x => Log.Debug($"Internet availability changed to {x.CurrentNetworkStatus}"))
                .Select(x => new Event
                {
                    Name = "WaitForNetworkReady",
                    Time = DateTime.Now,
                    Data = new EventData
                    {
                        WaitForNetworkReadyData = x
                    }
                });

            // Emissions interleave in arrival order, not in the order listed; an error from any
            // source ends the merged stream.
            return Observable.Merge<Event>(
                serviceStateEvents,
                connectionStatusEvents,
                subscriptionEvents,
                selectedLocationsEvents,
                latestAppEvents,
                connectingStateEvents,
                internetReachabilityEvents,
                smartLocationEvents
            );
        }
    }
}
