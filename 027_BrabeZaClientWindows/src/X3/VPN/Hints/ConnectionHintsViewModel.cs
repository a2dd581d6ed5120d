/*
 * Chooses which connection hint screen, if any, is the conductor's active item. The choice comes
 * from the app status, the network status, a user disconnect request and a slow-connection
 * expectation. Bind wires the Rx pipelines once, in the constructor, and the combined state flows
 * through GetCurrentHint and is activated on the dispatcher scheduler. A parallel pipeline times
 * each connecting period that ends in Connected and keeps the recent durations in settings, and
 * GetStillConnectingDelay reads them back to size the still-connecting timer. The
 * DisconnectRequestedEvent handler sets DisconnectRequested, and it is cleared when the status
 * becomes NetworkError or Reconnecting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Ink;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.VPN.Hints
{
    public interface IConnectionHintsViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        IScreen ActiveItem { get; }
        bool DisconnectRequested { get; set; }
        bool CancelAnimation { get; set; }
    }

    /// <summary>
    /// Conductor with one active hint at a time, picked from the four injected hint screens.
    /// </summary>
    public class ConnectionHintsViewModel : Conductor<IScreen>, IConnectionHintsViewModel,
        IHandle<DisconnectRequestedEvent>
    {
        /// <summary>
        /// Every argument must be non-null or ArgumentNullException is thrown; the aggregator is
        /// only used to subscribe this instance and is not stored.
        /// </summary>
        public ConnectionHintsViewModel(IAppContext context, IApplicationCoreService coreService,
            IPreferencesService preferencesService, ISettingsService settingsService, ISyncContext syncContext,
            IEventAggregator eventAggregator,
            ICaptivePortalHintViewModel captivePortalHint, INoInternetHintViewModel noInternetHint,
            IPostConnectionHintViewModel postConnectionHint, IReconnectingHintViewModel reconnectingHint)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            if (eventAggregator == null) throw new ArgumentNullException(nameof(eventAggregator));

            _captivePortalHint = captivePortalHint ?? throw new ArgumentNullException(nameof(captivePortalHint));
            _noInternetHint = noInternetHint ?? throw new ArgumentNullException(nameof(noInternetHint));
            _postConnectionHint = postConnectionHint ?? throw new ArgumentNullException(nameof(postConnectionHint));
            _reconnectingHint = reconnectingHint ?? throw new ArgumentNullException(nameof(reconnectingHint));

            eventAggregator.Subscribe(this);
            Bind();
        }

        private bool _cancelAnimation;
        /// <summary>
        /// Pulsed true then false just before each hint change, so it holds no lasting meaning
        /// between changes.
        /// </summary>
        public bool CancelAnimation
        {
            get { return _cancelAnimation; }
            set { this.SetProperty(ref _cancelAnimation, value); }
        }

        private bool _disconnectRequested;
        /// <summary>
        /// Observed by the pipelines in Bind, so it must change through this property rather than
        /// the field for the hint choice to react.
        /// </summary>
        public bool DisconnectRequested
        {
            set { this.SetProperty(ref _disconnectRequested, value); }
            get { return _disconnectRequested; }
        }

        private void Bind()
        {
            LogActivations();

            _context
                .ObserveProperty(x => x.CurrentStatus)
                .Where(x => x == ApplicationStatus.NetworkError || x == ApplicationStatus.Reconnecting)
                .Subscribe(x =>
                {
                    // A fresh failure or reconnect clears an earlier disconnect request, so later
                    // choices stop suppressing the reconnecting hint.
                    DisconnectRequested = false;
                });

            // CombineLatest emits nothing until all three sources have produced a value; the two
            // slow-connection flags stay false here and are filled in by the final pipeline.
            var connectionState = Observable.CombineLatest(
                _context.ObserveProperty(x => x.CurrentStatus),
                _coreService.ObserveProperty(x => x.CurrentNetworkStatus),
                this.ObserveProperty(x => x.DisconnectRequested),
                (x, y, z) => new ConnectionHintState(x, y, z, false, false));

            // True only while the status is NetworkError, the network is neither NoInternet nor
            // CaptivePortal and no disconnect was requested; DistinctUntilChanged reduces it to
            // start and stop edges.
            var connecting = connectionState.Select(IsConnecting).DistinctUntilChanged();

            // Whether the protocol is one of the Lightway variants, with null preferences skipped;
            // it only alters the log text, but a change still re-runs the timer selection.
            var ether = _preferencesService
                .ObserveProperty(x => x.Preferences)
                .Where(x => x != null)
                .Select(x => x.Protocol == VpnProtocol.LightwayUdp || x.Protocol == VpnProtocol.LightwayTcp)
                .DistinctUntilChanged();

            // Switch discards the previous timer on each new pair: connecting starts a one-shot
            // timer yielding true after GetStillConnectingDelay, and not connecting yields false
            // and stays open. A Lightway change while connecting therefore restarts the timer, and
            // StartWith(false) gives downstream a value before preferences arrive.
            var slowConnectionHintTimer = Observable.CombineLatest(connecting, ether, (x, y) => (x, y))
                .Do(x => Log.Debug(x.x 
                    ? "Connecting: starting timer for still connecting hint" + (x.y ? " (Lightway)" : "")
                    : "Not connecting: stopping timer for still connecting hint"))
                .Select(x => x.x
                    ? Observable
                        .Timer(GetStillConnectingDelay(), _syncContext.TimerScheduler)
                        .Select(_ => true)
                    : Observable.Never<bool>().StartWith(false))
                .Switch()
                .StartWith(false);

            // Seeded with false so the final CombineLatest need not wait for the first progress
            // report.
            var ethernExpected = _context.ConnectionProgress.Select(x => x.SlowConnectAttempts)
                .StartWith(false).DistinctUntilChanged().Do(x => Console.WriteLine("slowConnectingExpected"));

            // DistinctUntilChanged compares the chosen screen references, so picking the same hint
            // again, or null again, does not re-activate anything.
            connectionState
                .CombineLatest(slowConnectionHintTimer, ethernExpected,
                    (x, y, z) => new ConnectionHintState(x.AppStatus, x.NetworkStatus, x.DisconnectRequested, y, z))
                .Select(GetCurrentHint)
                .DistinctUntilChanged()
                .Do(x => Log.Debug(x != null ? "Activating " + x.GetType().Name : "Deactivating"))
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(x =>
                {
                    // Runs on the dispatcher after ObserveOn; the true-then-false pair precedes
                    // ActivateItem so anything bound to the flag sees each switch.
                    CancelAnimation = true;
                    CancelAnimation = false;
                    this.ActivateItem(x);
                });

            // Each rising edge of connecting stamps a start time. The inner sequence follows the
            // state while it stays connecting or Connected and emits the stamp once, at the first
            // Connected. Moving to any other status first ends it with nothing recorded.
            connecting
                .WhereTrue()
                .Do((bool _) => Log.Debug("Connecting: starting counting time for connection time info"))
                .Select(_ => _syncContext.Now)
                .SelectMany(connectionStartTime =>
                    connectionState
                        .TakeWhile(x => IsConnecting(x) || x.AppStatus == ApplicationStatus.Connected)
                        .FirstOrEmpty(x => x.AppStatus == ApplicationStatus.Connected)
                        .Select(_ => connectionStartTime))
                .Subscribe(RecordConnectionTimeInfo);

            _preferencesService.ObserveProperty(x => x.Preferences).Subscribe(prefs =>
            {
                // The flag is set only for level 1 (network lock on); null preferences leave it false.
                _reconnectingHint.IsNetworkLockOn = prefs?.TrafficGuardLevel == 1;
            });
        }

        /// <summary>
        /// Debug-logs every activation and deactivation of the four hints, apart from the selection
        /// pipeline.
        /// </summary>
        private void LogActivations()
        {
            Observable.Merge(ObserveActivation(_captivePortalHint), ObserveActivation(_noInternetHint),
                ObserveActivation(_postConnectionHint), ObserveActivation(_reconnectingHint))
                .Subscribe(x => Log.Debug((x.Item2 ? "Activated" : "Deactivated") + " " + x.Item1.GetType().Name));
        }

        /// <summary>
        /// Both status-carrying hints are updated before choosing, so the one returned already
        /// holds the current status. Example: Reconnecting with NotReady returns the reconnecting
        /// hint, unless a disconnect was requested or a slow connect is expected, in which case it
        /// returns null.
        /// </summary>
        private IScreen GetCurrentHint(ConnectionHintState state)
        {
            _captivePortalHint.CurrentStatus = _noInternetHint.CurrentStatus = state.AppStatus;
            switch (state.AppStatus)
            {
                case ApplicationStatus.ConnectionSetupError:
                    switch (state.NetworkStatus)
                    {
                        case NetworkStatus.NoInternet:
                            return _noInternetHint;
                        case NetworkStatus.CaptivePortal:
                            return _captivePortalHint;
                        default:
                            return null;
                    }

                case ApplicationStatus.NetworkError:
                    switch (state.NetworkStatus)
                    {
                        case NetworkStatus.HasInternet:
                        case NetworkStatus.NotReady:
                            return null;
                        case NetworkStatus.None:
                            // With no network status, a captive-portal hint already showing is
                            // kept; otherwise nothing is shown.
                            return _captivePortalHint.IsActive ? _captivePortalHint : null;
                        case NetworkStatus.CaptivePortal:
                            return _captivePortalHint;
                        case NetworkStatus.NoInternet:
                            return _noInternetHint;
                        default:
                            // Unlike the other branches, an unlisted network status here throws
                            // instead of returning null.
                            throw new InvalidOperationException();
                    }

                case ApplicationStatus.Reconnecting:
                    switch (state.NetworkStatus)
                    {
                        case NetworkStatus.HasInternet:
                        case NetworkStatus.NotReady:
                            return state.DisconnectRequested || state.SlowConnectingExpected ? null :
                                _reconnectingHint;

                        // The cast gives the conditional expression the common type IScreen across
                        // the two hint interfaces.
                        case NetworkStatus.None:
                            return _captivePortalHint.IsActive ? (IScreen)_captivePortalHint :
                                state.DisconnectRequested || state.SlowConnectingExpected ? null :
                                _reconnectingHint;

                        case NetworkStatus.CaptivePortal:
                            return _captivePortalHint;
                        case NetworkStatus.NoInternet:
                            return _noInternetHint;
                        default:
                            return null;
                    }

                case ApplicationStatus.Connected:
                    // Shows the post-connection hint until the shown flag is set, and keeps it
                    // while it is still active after that: flag set and inactive gives null, flag
                    // set and active keeps it.
                    return _settingsService.HasPostConnectionHintBeenShown && !_postConnectionHint.IsActive
                        ? null
                        : _postConnectionHint;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Reconnecting does not count, so neither the still-connecting timer nor the connection
        /// timing runs during it.
        /// </summary>
        private bool IsConnecting(ConnectionHintState state)
        {
            return !state.DisconnectRequested &&
                state.AppStatus == ApplicationStatus.NetworkError &&
                !state.NetworkStatus.IsOneOf(NetworkStatus.NoInternet, NetworkStatus.CaptivePortal);
        }

        /// <summary>
        /// Averages the two largest recorded times and adds 25%, rounding up; fewer than two valid
        /// records, or a result of 10 seconds or less, falls back to 10 seconds. Example: 8, 20 and
        /// 16 give (20+16)/2 = 18, and 18 × 1.25 = 22.5, so 23 seconds; 6 and 8 give 9 seconds, so
        /// 10 applies.
        /// </summary>
        private TimeSpan GetStillConnectingDelay()
        {
            var defaultValue = TimeSpan.FromSeconds(10);
            var value = ParseConnectionTimeInfo(_settingsService.ConnectionTimeInfo).ToArray();
            if (value.Length < 2)
                return defaultValue;
            var delaySeconds = (int)Math.Ceiling(value.OrderByDescending(u => u).Take(2).Average() * 1.25);
            var delay = delaySeconds > 10 && delaySeconds < int.MaxValue
                ? TimeSpan.FromSeconds(delaySeconds)
                : defaultValue;
            Log.Debug($"Still connecting hint delay time is {delay}");
            return delay;
        }

        /// <summary>
        /// Entries that do not parse as integers are dropped.
        /// </summary>
        private IEnumerable<int> ParseConnectionTimeInfo(IEnumerable<string> value)
        {
            return value
                .Select(x => int.TryParse(x, out var y) ? (int?)y : null)
                .Where(x => x != null)
                .Select(x => x.Value);
        }

        /// <summary>
        /// The duration is rounded up to whole seconds, and zero or negative values are skipped.
        /// With more than three entries stored, the oldest is removed before appending, so four
        /// stays four: 5, 7, 9, 11 plus 13 becomes 7, 9, 11, 13.
        /// </summary>
        private void RecordConnectionTimeInfo(DateTime connectionStartTime)
        {
            Log.Debug(
                $"Recording connection time info. Start time: {connectionStartTime:yyyy-MM-dd HH:mm:ss.fff}");
            var connectionTimeSeconds = (int)Math.Ceiling(_syncContext.Now.Subtract(connectionStartTime).TotalSeconds);
            if (connectionTimeSeconds <= 0 || connectionTimeSeconds >= int.MaxValue)
                return;
            var value = _settingsService.ConnectionTimeInfo.ToList();
            if (value.Count > 3)
                value.RemoveAt(0);
            value.Add(connectionTimeSeconds.ToString(CultureInfo.InvariantCulture));
            _settingsService.ConnectionTimeInfo = value;
        }

        /// <summary>
        /// Pairs each activation (true) or deactivation (false) with the screen, for logging.
        /// </summary>
        private IObservable<(IScreen, bool)> ObserveActivation(IScreen screen)
        {
            return Observable
                .Merge(
                    screen.ObserveActivated()
                        .Select(x => true),
                    screen.ObserveDeactivated().Select(x => false))
                .Select(x => (screen, x));
        }

        /// <summary>
        /// Reached through the aggregator subscription made in the constructor; with nothing
        /// awaited, it completes synchronously.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(DisconnectRequestedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            DisconnectRequested = true;
            Log.Debug("Disconnect requested");
        }

        /// <summary>
        /// Immutable input to GetCurrentHint: SlowConnecting carries the timer output and
        /// SlowConnectingExpected carries the progress flag.
        /// </summary>
        private class ConnectionHintState
        {
            public ApplicationStatus AppStatus { get; }
            public NetworkStatus NetworkStatus { get; }
            public bool DisconnectRequested { get; }
            public bool SlowConnecting { get; }
            public bool SlowConnectingExpected { get; }

            public ConnectionHintState(ApplicationStatus appStatus, NetworkStatus networkStatus,
                bool disconnectRequested, bool connectingSlow, bool connectingSlowExpected)
            {
                AppStatus = appStatus;
                NetworkStatus = networkStatus;
                DisconnectRequested = disconnectRequested;
                SlowConnecting = connectingSlow;
                SlowConnectingExpected = connectingSlowExpected;
            }
        }

        /// <summary>
        /// The injected services and hint screens below are set once in the constructor.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger<ConnectionHintsViewModel>();
        private readonly IAppContext _context;
        private readonly IApplicationCoreService _coreService;
        private readonly IPreferencesService _preferencesService;
        private readonly ISettingsService _settingsService;
        private readonly ISyncContext _syncContext;
        private readonly ICaptivePortalHintViewModel _captivePortalHint;
        private readonly INoInternetHintViewModel _noInternetHint;
        private readonly IPostConnectionHintViewModel _postConnectionHint;
        private readonly IReconnectingHintViewModel _reconnectingHint;
    }
}
