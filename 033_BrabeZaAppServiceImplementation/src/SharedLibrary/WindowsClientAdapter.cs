/*
 * Wraps a replaceable Xc client behind one stable object. Switch moves a fixed set of forwarding
 * delegates from the old client's events to the new one under a lock, then hands both clients to
 * the SOLDAVEL manager. Each forwarder re-raises a client event through the adapter's own event,
 * so subscribers stay attached across switches. Every other member reads the current client
 * through the Client property at call time. SignOutAsync and WaitForState build on the adapter's
 * ActivationStateChanged to turn state changes into awaitable tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation.SharedLibrary.Soldavel;
using Microsoft.Extensions.Logging;
using Xc;
using LogLevel = Xc.LogLevel;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    /// <summary>
    /// The one shared library client the App Service's classes hold: it forwards to the current Xc client, which
    /// Switch replaces (on an API host switch) without the holders noticing; the events of the current client are
    /// raised as this adapter's own. The SOLDAVEL manager is the App Service's, rebound to each new client.
    /// </summary>
    public class WindowsClientAdapter : IWindowsClientAdapter
    {
        private readonly ILogger<WindowsClientAdapter> _logger;
        private readonly ISoldavelManager _soldavelManager;
        /// <summary>
        /// Guards _client and the moving of forwarders in Switch, so two concurrent switches cannot
        /// interleave their detach and attach steps.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// The forwarders are created once and kept, because -= only detaches a delegate equal to
        /// the one attached. A new lambda in Switch would be a different delegate, and the old
        /// client would keep raising into the adapter.
        /// </summary>
        private readonly Action<LogLevel, string> _onLog;
        private readonly Action<ActivationState, Reason> _onActivationStateChanged;
        private readonly Action<string> _onSoldavelEvent;
        private readonly Action<string, Reason, string> _onAnalyticsEvent;
        private readonly Action<IVpnRoot> _onVpnRootChanged;
        private readonly Action<ISubscription> _onSubscriptionChanged;
        private readonly Action<ILocation> _onSmartLocationChanged;
        private readonly Action<List<IInAppMessage>> _onInAppMessagesChanged;
        private readonly Action _onRefreshDone;
        private readonly Action<IConnStatus> _onConnStatusChanged;
        private readonly Action _onIconsChanged;
        private readonly Action<ILatestApp> _onLatestAppChanged;
        private readonly Action _onVpnConnectionRecommendationsChanged;
        private readonly Action<IAutoUpdate> _onAutoUpdateChanged;
        private readonly Action<SocketCreateArgs> _onPostSocketCreate;
        private readonly Action<SocketCloseArgs> _onPreSocketClose;
        /// <summary>
        /// Null until the first Switch.
        /// </summary>
        private IClient _client;

        public WindowsClientAdapter(ILogger<WindowsClientAdapter> logger, ISoldavelManager soldavelManager)
        {
            _logger = logger;
            _soldavelManager = soldavelManager;
            // Each forwarder reads the adapter's event when it fires. Handlers added to or removed
            // from the adapter at any time therefore take effect without touching the Xc client.
            _onLog = (a0, a1) => Log?.Invoke(a0, a1);
            _onActivationStateChanged = (a0, a1) => ActivationStateChanged?.Invoke(a0, a1);
            _onSoldavelEvent = (a0) => SoldavelEvent?.Invoke(a0);
            _onAnalyticsEvent = (a0, a1, a2) => AnalyticsEvent?.Invoke(a0, a1, a2);
            _onVpnRootChanged = (a0) => VpnRootChanged?.Invoke(a0);
            _onSubscriptionChanged = (a0) => SubscriptionChanged?.Invoke(a0);
            _onSmartLocationChanged = (a0) => SmartLocationChanged?.Invoke(a0);
            _onInAppMessagesChanged = (a0) => InAppMessagesChanged?.Invoke(a0);
            _onRefreshDone = () => RefreshDone?.Invoke();
            _onConnStatusChanged = (a0) => ConnStatusChanged?.Invoke(a0);
            _onIconsChanged = () => IconsChanged?.Invoke();
            _onLatestAppChanged = (a0) => LatestAppChanged?.Invoke(a0);
            _onVpnConnectionRecommendationsChanged = () => VpnConnectionRecommendationsChanged?.Invoke();
            _onAutoUpdateChanged = (a0) => AutoUpdateChanged?.Invoke(a0);
            _onPostSocketCreate = (a0) => PostSocketCreate?.Invoke(a0);
            _onPreSocketClose = (a0) => PreSocketClose?.Invoke(a0);
        }

        public event Action<LogLevel, string> Log;
        public event Action<ActivationState, Reason> ActivationStateChanged;
        public event Action<string> SoldavelEvent;
        public event Action<string, Reason, string> AnalyticsEvent;
        public event Action<IVpnRoot> VpnRootChanged;
        public event Action<ISubscription> SubscriptionChanged;
        public event Action<ILocation> SmartLocationChanged;
        public event Action<List<IInAppMessage>> InAppMessagesChanged;
        public event Action RefreshDone;
        public event Action<IConnStatus> ConnStatusChanged;
        public event Action IconsChanged;
        public event Action<ILatestApp> LatestAppChanged;
        public event Action VpnConnectionRecommendationsChanged;
        public event Action<IAutoUpdate> AutoUpdateChanged;
        public event Action<SocketCreateArgs> PostSocketCreate;
        public event Action<SocketCloseArgs> PreSocketClose;

        public ApiEndpointOptions CurrentEnvironmentOptions { get; set; }

        /// <summary>
        /// Set by Stop and cleared by Run. It records the last request, not whether the client has
        /// finished stopping.
        /// </summary>
        public bool IsStopping { get; private set; }

        /// <summary>
        /// Every forwarding member goes through here, so before the first Switch each of them
        /// throws InvalidOperationException.
        /// </summary>
        private IClient Client => _client ?? throw new InvalidOperationException("No shared library client");

        /// <summary>
        /// Only one client at a time has the forwarders attached: the old client's are removed
        /// before the new client's are added, all inside the lock.
        /// </summary>
        public void Switch(IClient client)
        {
            IClient old;
            lock (_lock)
            {
                old = _client;
                // Null on the first call, when there is nothing to detach.
                if (old != null)
                {
                    old.Log -= _onLog;
                    old.ActivationStateChanged -= _onActivationStateChanged;
                    old.SoldavelEvent -= _onSoldavelEvent;
                    old.AnalyticsEvent -= _onAnalyticsEvent;
                    old.VpnRootChanged -= _onVpnRootChanged;
                    old.SubscriptionChanged -= _onSubscriptionChanged;
                    old.SmartLocationChanged -= _onSmartLocationChanged;
                    old.InAppMessagesChanged -= _onInAppMessagesChanged;
                    old.RefreshDone -= _onRefreshDone;
                    old.ConnStatusChanged -= _onConnStatusChanged;
                    old.IconsChanged -= _onIconsChanged;
                    old.LatestAppChanged -= _onLatestAppChanged;
                    old.VpnConnectionRecommendationsChanged -= _onVpnConnectionRecommendationsChanged;
                    old.AutoUpdateChanged -= _onAutoUpdateChanged;
                    old.PostSocketCreate -= _onPostSocketCreate;
                    old.PreSocketClose -= _onPreSocketClose;
                }
                // Stored before attaching, so an event the new client raises as soon as a
                // forwarder is attached finds the adapter already pointing at it.
                _client = client;
                    client.Log += _onLog;
                    client.ActivationStateChanged += _onActivationStateChanged;
                    client.SoldavelEvent += _onSoldavelEvent;
                    client.AnalyticsEvent += _onAnalyticsEvent;
                    client.VpnRootChanged += _onVpnRootChanged;
                    client.SubscriptionChanged += _onSubscriptionChanged;
                    client.SmartLocationChanged += _onSmartLocationChanged;
                    client.InAppMessagesChanged += _onInAppMessagesChanged;
                    client.RefreshDone += _onRefreshDone;
                    client.ConnStatusChanged += _onConnStatusChanged;
                    client.IconsChanged += _onIconsChanged;
                    client.LatestAppChanged += _onLatestAppChanged;
                    client.VpnConnectionRecommendationsChanged += _onVpnConnectionRecommendationsChanged;
                    client.AutoUpdateChanged += _onAutoUpdateChanged;
                    client.PostSocketCreate += _onPostSocketCreate;
                    client.PreSocketClose += _onPreSocketClose;
            }
            // Rebinding happens after the lock is released, so the manager's work is not done
            // under it. The manager receives the previous client, which is null on the first call.
            _soldavelManager.SwitchClient(old, client);
            _logger.LogInformation(old == null ? "Shared library client set" : "Shared library client switched");
        }

        /// <summary>
        /// Returns false without signing out when the client is not Activated. Otherwise returns
        /// true once the state has left Activated.
        /// </summary>
        public async Task<bool> SignOutAsync()
        {
            if (Client.ActivationState() != Xc.ActivationState.Activated)
            {
                return false;
            }

            // The wait is registered before SignOut so a state change raised during the call is
            // not missed. Because the state is still Activated here, the task cannot complete at
            // once.
            var signedOut = WaitForState(state => state != Xc.ActivationState.Activated);
            Client.SignOut();
            await signedOut;
            return true;
        }

        /// <summary>
        /// Runs the blocking MaybeRefresh on the thread pool. The token cancels only if it fires
        /// before the work starts, not a refresh already running.
        /// </summary>
        public Task<bool> MaybeRefreshAsync(RefreshType type, CancellationToken cancellationToken = default) =>
            Task.Run(() => Client.MaybeRefresh(type), cancellationToken);

        /// <summary>
        /// Completes with the activation state once it satisfies the condition: at once when it already does,
        /// else on the first change that does.
        /// </summary>
        public Task<ActivationState> WaitForState(Func<ActivationState, bool> condition)
        {
            // RunContinuationsAsynchronously keeps awaiting code from running inline on the thread
            // that raises ActivationStateChanged.
            var completion = new TaskCompletionSource<ActivationState>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Declared first so the lambda can remove itself once it completes the task.
            Action<ActivationState, Reason> handler = null;
            handler = (state, _) =>
            {
                // TrySetResult lets only one of the handler and the immediate check complete the
                // task, and only that one unsubscribes.
                if (condition(state) && completion.TrySetResult(state))
                {
                    ActivationStateChanged -= handler;
                }
            };
            // Subscribing before reading the current state closes the gap in which a change could
            // be missed. For example, with the condition state == Activated and any other current
            // state, the check below fails and the handler completes the task on the later change.
            // The handler sits on the adapter's event, so it survives a Switch.
            ActivationStateChanged += handler;
            var current = Client.ActivationState();
            if (condition(current) && completion.TrySetResult(current))
            {
                ActivationStateChanged -= handler;
            }
            // If no satisfying state ever arrives, the task stays pending and the handler stays
            // subscribed.
            return completion.Task;
        }

        public void Run()
        {
            // Cleared before Run, so the flag is already false while the client starts.
            IsStopping = false;
            Client.Run();
        }

        public void Stop()
        {
            // Set before Client.Stop, so code that runs while the client is stopping can already
            // see it.
            IsStopping = true;
            Client.Stop();
        }

        /// <summary>
        /// From here on, each member forwards to the client that is current at the time of the
        /// call. Nothing is cached, so after a Switch reads and writes reach the new client.
        /// </summary>
        public IAutoUpdate AutoUpdate => Client.AutoUpdate;
        public Task<ApiResult<IAutoUpdate>> RequestAutoUpdateAsync() => Client.RequestAutoUpdateAsync();
        public IActivationRequest CreateActivationRequestUserPass(string user, string pass) => Client.CreateActivationRequestUserPass(user, pass);
        public IActivationRequest CreateActivationRequestCode(string code) => Client.CreateActivationRequestCode(code);
        public IActivationRequest CreateActivationRequestFreeTrial(string email) => Client.CreateActivationRequestFreeTrial(email);
        public IWebSignInRequest CreateWebSignInRequest(string email) => Client.CreateWebSignInRequest(email);
        public void Activate(IActivationRequest req) => Client.Activate(req);
        public void CancelActivation() => Client.CancelActivation();
        public void SignOut() => Client.SignOut();
        /// <summary>
        /// Synchronous form of MaybeRefreshAsync, running on the caller's thread.
        /// </summary>
        public bool MaybeRefresh(RefreshType type) => Client.MaybeRefresh(type);
        public void NetworkChanged(NetworkType type, string id) => Client.NetworkChanged(type, id);
        public ActivationState ActivationState() => Client.ActivationState();
        public void CrashNative() => Client.CrashNative();
        public string GetDiagnostics(bool redacted) => Client.GetDiagnostics(redacted);
        public Task<ApiResult<IConnStatus>> FetchConnStatusAsync() => Client.FetchConnStatusAsync();
        public IConnStatus LastKnownNonVpnConnStatus() => Client.LastKnownNonVpnConnStatus();
        public ICredentials CopyCredentials() => Client.CopyCredentials();
        public Task<ApiResult<ICredentials>> FetchCredentialsAsync() => Client.FetchCredentialsAsync();
        public Task<ApiResult<Client.HttpGetRequestResult>> HttpGetRequestAsync(string url) => Client.HttpGetRequestAsync(url);
        public List<IInAppMessage> InAppMessages => Client.InAppMessages;
        public ILatestApp LatestApp => Client.LatestApp;
        public ILocation SmartLocation => Client.SmartLocation;
        public IPlaceList Favourites => Client.Favourites;
        public IPlaceList RecentPlaces => Client.RecentPlaces;
        public void IteratePlaces(IPlaceList pl, IVpnRoot v, int max, Action<IPlace> cb) => Client.IteratePlaces(pl, v, max, cb);
        /// <summary>
        /// Switch does not copy this setting from the old client to the new one.
        /// </summary>
        public VpnProtocol SelectedVpnProtocols { get => Client.SelectedVpnProtocols; set => Client.SelectedVpnProtocols = value; }
        public Task<Reason?> RequestMFACodeAsync() => Client.RequestMFACodeAsync();
        public Task<Reason?> SendSetupDevicesEmailAsync() => Client.SendSetupDevicesEmailAsync();
        public Task<ApiResult<IWebSignInToken>> SendWebSignInRequestAsync(IWebSignInRequest req) => Client.SendWebSignInRequestAsync(req);
        public Task<ApiResult<IActivationRequest>> SignInWithWebTokenAsync(IWebSignInToken token) => Client.SignInWithWebTokenAsync(token);
        public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForAll() => Client.GenerateSpeedTestEndpointsForAll();
        public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForContinent(IContinent continent) => Client.GenerateSpeedTestEndpointsForContinent(continent);
        public List<ISpeedTestEndpoint> GenerateSpeedTestEndpointsForRecommended() => Client.GenerateSpeedTestEndpointsForRecommended();
        public Task<Reason?> SubmitSpeedTestResultAsync(string testResult) => Client.SubmitSpeedTestResultAsync(testResult);
        public ISubscription Subscription => Client.Subscription;
        public Task<ApiResult<string>> SubmitSupportTicketAsync(string user_message, string error_details) => Client.SubmitSupportTicketAsync(user_message, error_details);
        public void CancelSupportTicket() => Client.CancelSupportTicket();
        public Task<Reason?> ValidateMFACodeAsync(string code) => Client.ValidateMFACodeAsync(code);
        public List<IVpnEndpoint> GenerateVpnEndpoints(IPlace p) => Client.GenerateVpnEndpoints(p);
        public List<IVpnEndpoint> GenerateDistinctVpnEndpoints(IPlace p) => Client.GenerateDistinctVpnEndpoints(p);
        public IVpnRoot VpnRoot => Client.VpnRoot;
        public IVpnRoot VpnRootFull => Client.VpnRootFull;
        public IVpnSession CreateVpnSession() => Client.CreateVpnSession();
        /// <summary>
        /// Returns the App Service's own manager rather than anything from the client, so the same
        /// instance is returned across switches.
        /// </summary>
        public Xc.Soldavel.IManager SoldavelManager => _soldavelManager;
    }
}
