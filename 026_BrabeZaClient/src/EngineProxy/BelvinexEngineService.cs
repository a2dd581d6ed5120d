/*
 * Turns engine events and explicit status polls into one application status stream, and keeps the
 * latest status, network status and network data as properties with change notification. Engine
 * state-change events are mapped through two lookup tables and merged with manually pushed events.
 * The merged stream feeds a BehaviorSubject seeded with Unknown, and consecutive events with the
 * same status are dropped. The constructor builds this stream before subscribing to it. Listener
 * events start flowing only after Initialize, or a successful TryInitialize, starts the listener.
 * When the listener connects, RefreshStatus polls the status service and pushes the result unless
 * a guard applies; listener timeouts and errors push EngineUnreachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using System.Reflection;
using System.Threading;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using Common.Logging;

namespace BrabeZa.Client.EngineProxy
{
    public class BelvinexEngineService : NotifyPropertyChangedBase, IApplicationCoreService, IXesHost
    {
        public static readonly TimeSpan PollIntervalWhenUnavailable = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Receives events pushed from RefreshStatus and from listener status handling; it is
        /// merged with the engine events into StatusChanges.
        /// </summary>
        private readonly Subject<VpnStatusEvent> _manualStatusUpdates;
        private readonly IJsonRpcEventsListener _listener;
        private readonly IStatusService _statusService;
        private readonly ISyncContext _syncContext;
        private ApplicationStatus _currentStatus;
        /// <summary>
        /// Gets one entry for each distinct status, starting with the seeded Unknown, so a count of
        /// 1 means no real status has arrived yet.
        /// </summary>
        private readonly List<ApplicationStatusHistory> _statusHistory;
        private NetworkStatus _currentNetworkStatus;
        private NetworkChangedData _networkData;

        protected ILog Log = LogManager.GetLogger<BelvinexEngineService>();

        /// <summary>
        /// Engine states that map to the same application status whatever the activation flag is;
        /// ServiceStateReady maps to NotConnected. Other states are looked up in
        /// activationSpecificStatusMap.
        /// </summary>
        internal Dictionary<ServiceStatusEnum, ApplicationStatus> statusMap = new Dictionary<ServiceStatusEnum, ApplicationStatus>
        {
            {ServiceStatusEnum.ServiceStateUnknown, ApplicationStatus.Unknown},
            {ServiceStatusEnum.ServiceStateLoading, ApplicationStatus.Loading},
            {ServiceStatusEnum.ServiceStateNotActivated, ApplicationStatus.NotActivated},
            {ServiceStatusEnum.ServiceStateActivating, ApplicationStatus.Activating},
            {ServiceStatusEnum.ServiceStateActivated, ApplicationStatus.Activated},
            {ServiceStatusEnum.ServiceStateActivationError, ApplicationStatus.ActivationError},
            {ServiceStatusEnum.ServiceStateReady, ApplicationStatus.NotConnected},
            {ServiceStatusEnum.ServiceStateConnecting, ApplicationStatus.Connecting},
            {ServiceStatusEnum.ServiceStateConnected, ApplicationStatus.Connected},
            {ServiceStatusEnum.ServiceStateDisconnecting, ApplicationStatus.Disconnecting},
            {ServiceStatusEnum.ServiceStateFraudster, ApplicationStatus.FraudsterError},
            {ServiceStatusEnum.ServiceStateLicenseRevoked, ApplicationStatus.LicenseRevokedError},
            {ServiceStatusEnum.ServiceStateSubscriptionExpired, ApplicationStatus.SubscriptionExpiredError},
            {ServiceStatusEnum.ServiceStateSpeedTesting, ApplicationStatus.SpeedTesting},
            {ServiceStatusEnum.ServiceStateReconnecting, ApplicationStatus.Reconnecting},
            {ServiceStatusEnum.ServiceStateConnectionError, ApplicationStatus.ConnectionError},
            {ServiceStatusEnum.ServiceStateFreeTrialExpired, ApplicationStatus.FreeTrialExpired},
            {ServiceStatusEnum.ServiceStateDuplicateLicenseUsed, ApplicationStatus.DuplicateLicenseUsedError},
            {ServiceStatusEnum.ServiceStateNetworkErrorNotActivated, ApplicationStatus.NetworkError_NotActivated},
            {ServiceStatusEnum.ServiceStateForcedSignout, ApplicationStatus.ForcedSignout},
            {
                ServiceStatusEnum.ServiceStateConnectionSetupError,
                ApplicationStatus.ConnectionSetupError
            },
            {
                ServiceStatusEnum.ServiceStateConnectionErrorDipServerOffline,
                ApplicationStatus.ConnectionErrorDipServerOffline
            }
        };

        /// <summary>
        /// Keyed by (activated, state). For example, NetworkError with activated false gives
        /// NetworkError_NotActivated, and with true gives NetworkError. A state found in neither
        /// table makes the indexer in MapStatus throw KeyNotFoundException.
        /// </summary>
        internal Dictionary<Tuple<bool, ServiceStatusEnum>, ApplicationStatus>
            activationSpecificStatusMap =
                new Dictionary<Tuple<bool, ServiceStatusEnum>, ApplicationStatus>
                {
                    {Tuple.Create(false, ServiceStatusEnum.ServiceStateNetworkError), ApplicationStatus.NetworkError_NotActivated},
                    {Tuple.Create(false, ServiceStatusEnum.ServiceStateInternalError), ApplicationStatus.InternalError_NotActivated},

                    {Tuple.Create(true, ServiceStatusEnum.ServiceStateNetworkError), ApplicationStatus.NetworkError},
                    {Tuple.Create(true, ServiceStatusEnum.ServiceStateInternalError), ApplicationStatus.InternalError},
                };

        /// <summary>
        /// StatusChanges has to be built before BindToEvents, because BindToEvents subscribes to it
        /// to keep CurrentStatus and the history up to date.
        /// </summary>
        public BelvinexEngineService(IJsonRpcEngineService service, IJsonRpcEventsListener listener, IStatusService statusService, ISyncContext syncContext)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (statusService == null) throw new ArgumentNullException("statusService");
            if (syncContext == null) throw new ArgumentNullException("syncContext");
            _listener = listener;
            _statusService = statusService;
            _syncContext = syncContext;
            Service = service ?? throw new ArgumentNullException("service");
            _statusHistory = new List<ApplicationStatusHistory>();
            _manualStatusUpdates = new Subject<VpnStatusEvent>();
            StatusChanges = BuildStatusChangesSubject();
            BindToEvents();
        }

        /// <summary>
        /// Returns true when there is no managed entry assembly or the entry assembly's simple name
        /// is exactly "BrabeZa".
        /// </summary>
        public bool IsMainClientAppInstance()
        {
            return Assembly.GetEntryAssembly() == null || Assembly.GetEntryAssembly().GetName().Name.Equals("BrabeZa");
        }

        private IObservable<VpnStatusEvent> BuildStatusChangesSubject()
        {
            Log.Info("Building status changes subject...");

            // Each state-change event is mapped from both its new state and its activation flag,
            // and its reason type is carried along unchanged.
            var autoStatusUpdates = _listener.ListenTo(x => x.Data.ServiceStateChangedData)
                .DebugLog(Log, (h, x) => h("[StatusChanges]: ext: Handing {0}", x.ToJson()))
                .Select(x => new VpnStatusEvent() { Status = MapStatus(x.Newstate, x.Activated), Reason = x.ReasonType });

            // Errors in the merged stream are passed to the logging handler given to
            // CatchHandleIgnore.
            var statusChanges = autoStatusUpdates.Merge(_manualStatusUpdates.DebugLog(Log, (h, x) => h("[StatusChanges]: manual: {0}", x.Status)))
                .CatchHandleIgnore(x => Log.Error(h => h("[StatusChanges]: Ignoring exception"), x));

            // The seed means every new subscriber gets Unknown, or the latest status, straight
            // away.
            var subject = new BehaviorSubject<VpnStatusEvent>(new VpnStatusEvent { Status = ApplicationStatus.Unknown, });

            statusChanges
                .DebugLog(Log, (h, x) => h("[StatusChanges]: Merged: {0}", x.Status))
                .Subscribe(subject);

            // Only Status is compared, so an event with the same status but a different Reason is
            // dropped. Each subscriber gets its own dedup over the shared subject.
            var result = subject
                .DistinctUntilChanged(x => x.Status);

            result.Subscribe(x => Log.Debug(h => h("[StatusChanges]: Result: {0}", x.Status)));
            return result;
        }

        private void BindToEvents()
        {
            Log.Info("Binding to events...");
            BindListener();
            _listener.ListenTo("WaitForNetworkReady")
                .Subscribe(networkStatusEvent =>
                {
                    CurrentNetworkStatus = networkStatusEvent.WaitForNetworkReadyData.CurrentNetworkStatus;
                });
            
            _listener.ListenTo("NetworkChanged")
                .Subscribe(ev =>
                {
                    NetworkData = ev.NetworkChangedData;
                });

            // Cluster updates trigger a status poll only when the app is not NotActivated,
            // Activating or EngineUnreachable.
            _listener
                .ListenTo("VPNClustersUpdated")
                .Where(x => !CurrentStatus.IsOneOf(ApplicationStatus.NotActivated, ApplicationStatus.Activating,
                    ApplicationStatus.EngineUnreachable))
                .Subscribe(_ => RefreshStatus());
            // The BehaviorSubject replays at once on subscription. So after construction
            // CurrentStatus is Unknown and the history holds exactly that one entry.
            StatusChanges.Subscribe(x => CurrentStatus = x.Status);
            StatusChanges
                .Subscribe(x => _statusHistory.Add(new ApplicationStatusHistory(_syncContext.Now, x.Status)));
        }

        public IJsonRpcEngineService Service { get; private set; }

        /// <summary>
        /// Returns a copy, so callers can't change the internal list.
        /// </summary>
        public ApplicationStatusHistory[] StatusHistory { get { return _statusHistory.ToArray(); } }

        /// <summary>
        /// Polls the engine and maps the reply. No info gives EngineUnreachable. The result is
        /// pushed into StatusChanges only if none of the guards below applies, but it is returned
        /// either way.
        /// </summary>
        public ApplicationStatus RefreshStatus()
        {
            var oldState = CurrentStatus;
            var info = _statusService.GetStatus(true)?.Info;
            var currentStatus = info == null
                ? new VpnStatusEvent { Status = GetEngineErrorStatus() }
                : new VpnStatusEvent { Status = MapStatus(info.State, info.Activated) };
            
            // If an event changed CurrentStatus while GetStatus was running, the polled value is
            // stale, so nothing is pushed.
            if (oldState != CurrentStatus)
            {
                Log.Debug("UpdateStatus: pushing nothing. UI state has changed after calling getstatus, lets ignore that state for UI.");
            }
            else if (_statusHistory.Count() > 1 && currentStatus.Status == ApplicationStatus.Loading)
            {
                Log.Debug("UpdateStatus: pushing nothing. Engine entered loading state after UI already showed to user.");
            }
            else if (_statusHistory.Count() == 1 && info?.State == ServiceStatusEnum.ServiceStatePollingForCredentials)
            {
                Log.Debug("UpdateStatus: resetting engine state (Will be NotActivated). Engine is PollingForCredentials state at first UI opening, need to reset engine state.");
                ResetState();
            }
            else
            {
                Log.Debug(h => h("UpdateStatus: pushing {0}.", currentStatus.Status));
                // A pushed value still passes through the status dedup, so pushing the current
                // status again changes nothing.
                _manualStatusUpdates.OnNext(currentStatus);
            }
            return currentStatus.Status;
        }

        public void ResetState()
        {
            Service.ResetState();
        }

        public void ClearActivationError()
        {
            Service.ClearActivationError();
        }

        public IObservable<VpnStatusEvent> StatusChanges { get; }

        public ApplicationStatus CurrentStatus
        {
            get { return _currentStatus; }
            // Only the StatusChanges subscription assigns this.
            private set { this.SetProperty(ref _currentStatus, value); }
        }

        public NetworkStatus CurrentNetworkStatus
        {
            get { return _currentNetworkStatus; }
            private set { this.SetProperty(ref _currentNetworkStatus, value); }
        }

        public NetworkChangedData NetworkData
        {
            get { return _networkData; }
            private set { this.SetProperty(ref _networkData, value); }
        }

        public void Initialize()
        {
            Log.Info("Starting Listener");
            // The listener's status changes drive BindListener, so Connected here leads to the
            // first RefreshStatus.
            _listener.Start();
        }

        /// <summary>
        /// Starts the listener only when the status service returns info and the engine state is
        /// not NotLoaded; otherwise it returns false and changes nothing.
        /// </summary>
        public bool TryInitialize()
        {
            var info = _statusService.GetStatus(false)?.Info;
            if (info == null || info.State == ServiceStatusEnum.NotLoaded)
            {
                return false;
            }
            Initialize();
            return true;
        }

        public void Unsubscribe()
        {
            // Stops the listener; the Rx subscriptions made in the constructor stay in place.
            _listener.Stop();
        }

        private ApplicationStatus MapStatus(ServiceStatusEnum newstate, bool activated)
        {
            Log.InfoFormat($"MapStatus Method's new state is {newstate.ToString()}");
            // Returning CurrentStatus for these two states means the dedup in StatusChanges drops
            // them, so the shown status stays as it is.
            if (newstate.IsOneOf(ServiceStatusEnum.ServiceStateSigningOut, ServiceStatusEnum.ServiceStatePollingForCredentials))
            {
                Log.Info("MapStatus is ignoring the engine state 'Signing_Out' and 'polling_for_credentials'");
                return CurrentStatus;
            }

            ApplicationStatus mappedStatus;
            // The fixed map is checked first; only states missing from it use the
            // activation-specific table.
            return statusMap.TryGetValue(newstate, out mappedStatus)
                ? mappedStatus
                : activationSpecificStatusMap[Tuple.Create(activated, newstate)];
        }

        private void BindListener()
        {
            // Repeated listener statuses are dropped first. Connecting is then held for 30 seconds
            // on the sync context's scheduler, and any later status cancels it. For example,
            // Connecting followed by Connected 5 s later handles only Connected, which polls the
            // status. Connecting with nothing after it for 30 s is treated as a timeout.
            _listener.Status
                .DistinctUntilChanged()
                .Throttle(status => status == EventListenerStatus.Connecting
                    ? Observable.Timer(TimeSpan.FromSeconds(30), _syncContext.DefaultScheduler)
                    : Observable.Empty<long>())
                .Subscribe(status =>
                {
                    switch (status)
                    {
                        // Reached only after Connecting has lasted 30 seconds with no other
                        // status.
                        case EventListenerStatus.Connecting:
                            Log.Info("Listener connection timeout");
                            _manualStatusUpdates.OnNext(new VpnStatusEvent { Status = GetEngineErrorStatus() });
                            break;
                        case EventListenerStatus.ConnectionError:
                            Log.Info("Listener connection error");
                            _manualStatusUpdates.OnNext(new VpnStatusEvent { Status = GetEngineErrorStatus() });
                            break;
                        case EventListenerStatus.Connected:
                            Log.Info("Listener connected, refreshing status");
                            RefreshStatus();
                            break;
                    }
                });
        }

        /// <summary>
        /// Always EngineUnreachable; it is used both when the status service returns no info and
        /// when the listener fails or times out.
        /// </summary>
        private ApplicationStatus GetEngineErrorStatus()
        {
            return ApplicationStatus.EngineUnreachable;
        }
    }
}
