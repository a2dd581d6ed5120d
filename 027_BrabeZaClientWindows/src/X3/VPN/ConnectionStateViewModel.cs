/*
 * Keeps the VPN connect panel's displayed status, progress bar, connect-button availability,
 * current location and quick-location shortcuts in step with the application state. Bind joins
 * connection progress, the current state's status, network availability, a quick/slow connect
 * timer and speed-test progress into one stream, and Update turns each combination into Status,
 * ProgressData and CanExecute on the dispatcher. Location picks arrive as LocationPickedEvent:
 * when not connected they set the context location and may start a connection, and when connected
 * they reconnect in the background. Changes to the context's Location or CurrentState rebuild
 * CurrentLocation and QuickLocations, and VPN state replies from the app service recompute
 * IsTurbo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using Location = BrabeZa.Client.Engine.Services.Location;
using DipLocation = BrabeZa.Client.Engine.Services.DipLocation;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.SpeedTest;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN.Hints;
using BrabeZa.Client.Windows.X3.VPN.Locations;
using BrabeZa.Client.Windows.X3.VPN.ProgressBar;
using BrabeZa.Utils;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Windows.X3.VPN
{
    public class ConnectionStateViewModel : Conductor<IScreen>.Collection.AllActive,
        IConnectionStateViewModel,
        IHandle<LocationPickedEvent>,
        IHandle<SpeedTestProgressEvent>
    {
        /// <summary>
        /// How long a Connecting or Reconnecting status must last before Update shows it; a connect
        /// that completes sooner never displays the connecting status or the indeterminate bar.
        /// </summary>
        public static readonly TimeSpan LightwayQuickModeTimeout = TimeSpan.FromMilliseconds(400);

        private static readonly ILog Log = LogManager.GetLogger<ConnectionStateViewModel>();

        private readonly IApplicationCoreService _coreService;
        private readonly IAppContext _context;
        private readonly ILocationsService _locationsService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IDialogService _dialogService;
        private readonly IVpnService _vpnService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ISyncContext _syncContext;
        private readonly IPreferencesService _preferencesService;
        private readonly IAppServiceEventSink _appServiceEventSink;
        private readonly IFeatureProvider _featureProvider;

        /// <summary>
        /// Relays speed-test events from HandleAsync into the stream built in Bind. It has no
        /// initial value of its own, so Bind seeds it with StartWith before CombineLatest uses it.
        /// </summary>
        private readonly Subject<SpeedTestProgressEvent> _speedTestProgress = new Subject<SpeedTestProgressEvent>();

        /// <summary>
        /// Set only through CurrentState, whose Status feeds the status stream in Bind.
        /// </summary>
        private IState<ApplicationStatus, StatusParams> _currentState;
        /// <summary>
        /// The status shown to the user. Only Update sets it, and during a quick connect it
        /// deliberately keeps its previous value, so it can lag CurrentState.Status.
        /// </summary>
        private ApplicationStatus _status;

        private ProgressData _progressData;
        private bool _canExecute;

        private LocationViewModel _currentLocation;
        private IEnumerable<LocationViewModel> _locations;

        /// <summary>
        /// Set from outside; while true it disables quick-location selection.
        /// </summary>
        private bool _isShortcutsActive;
        private bool _isTurbo;

        public IConnectionHintsViewModel ConnectionHints { get; }
        public IPreConnectionHintViewModel PreConnectionHint { get; }

        public ConnectionStateViewModel(
            IApplicationCoreService coreService,
            IAppContext context,
            ILocationsService locationsService,
            IAppWindowManager appWindowManager,
            IDialogService dialogService,
            IVpnService vpnService,
            IEventAggregator eventAggregator,
            ISyncContext syncContext,
            IPreferencesService preferencesService,
            IConnectionHintsViewModel connectionHints,
            IPreConnectionHintViewModel preConnectionHint,
            IAppServiceEventSink appServiceEventSink,
            IFeatureProvider featureProvider)
        {
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _locationsService = locationsService ?? throw new ArgumentNullException(nameof(locationsService));
            _appWindowManager = appWindowManager ?? throw new ArgumentNullException(nameof(appWindowManager));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _vpnService = vpnService ?? throw new ArgumentNullException(nameof(vpnService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _appServiceEventSink = appServiceEventSink;
            _featureProvider = featureProvider;
            ConnectionHints = connectionHints ?? throw new ArgumentNullException(nameof(connectionHints));
            PreConnectionHint = preConnectionHint ?? throw new ArgumentNullException(nameof(preConnectionHint));

            // Gives the view a progress value before the combined stream in Bind produces its
            // first Update.
            ProgressData = ProgressData.NotStarted;

            // Registers this instance for the LocationPickedEvent and SpeedTestProgressEvent
            // handlers declared below.
            _eventAggregator.Subscribe(this);

            _context.HandlePropertyChange(x => x.Location, l => { ApplyLocationChanges(); });
            // Reaching NotConnected also asks the locations service to refresh the smart location,
            // after the quick locations have been rebuilt.
            _context.HandlePropertyChange(x => x.CurrentState, s =>
            {
                ApplyLocationChanges();
                if (s.Status == ApplicationStatus.NotConnected)
                    _locationsService.UpdateSmartLocation();
            });

            Bind();

            // CanSelectQuickLocation depends on whether a hint is showing, so it is re-announced
            // each time the active hint changes.
            ConnectionHints.ObserveProperty(x => x.ActiveItem).Subscribe(_ =>
            {
                NotifyOfPropertyChange(nameof(CanSelectQuickLocation));
            });

            // Each VPN connection state reply from the app service recomputes IsTurbo from
            // scratch.
            _appServiceEventSink.VpnConnectionStateChanged +=
                new System.Action<ConnectionStateReply>(this.UpdateConnectionDetails);
        }

        private void UpdateConnectionDetails(ConnectionStateReply connectionStateReply)
        {
            // Turbo is shown only when connected with Lightway Turbo enabled, the protocol is Auto
            // or Udp, the adapter is Pkf, and the LightwayTurbo feature is
            // present. A state that fails any check clears it.
            IsTurbo =
                connectionStateReply.State.Status == BrabeZa.AppService.Grpc.ConnectionState.Types.Status.Connected &&
                _preferencesService.Preferences.EnableLightwayTurbo &&
                _preferencesService.Preferences.Protocol.IsOneOf(VpnProtocol.Automatic, VpnProtocol.Udp) &&
                connectionStateReply.State.Adapter ==
                Adapter.Pkf && _featureProvider.HasFeature(Features.LightwayTurbo);
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            // The conductor is AllActive, so the hints screen stays active alongside this one.
            this.ActivateItem(ConnectionHints);
        }

        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get { return _currentState; }
            set
            {
                // SetProperty returns false for an unchanged value, so assigning the same state
                // again does not re-run ActivateCurrentState.
                if (!this.SetProperty(ref _currentState, value))
                    return;

                ActivateCurrentState();
            }
        }

        private void ActivateCurrentState()
        {
            // Both values are computed from CurrentState, so bindings must be told to re-read them
            // when it changes.
            this.NotifyOfPropertyChange(nameof(CanSelectLocation), nameof(CanSelectQuickLocation));
            // Make sure we show the correct location even if user reconnects to the same.
            ApplyLocationChanges();
        }

        public ApplicationStatus Status
        {
            get { return _status; }
            set { this.SetProperty(ref _status, value); }
        }

        public ProgressData ProgressData
        {
            get { return _progressData; }
            set { this.SetProperty(ref _progressData, value); }
        }

        public LocationViewModel CurrentLocation
        {
            get { return _currentLocation; }
            set { this.SetProperty(ref _currentLocation, value); }
        }

        public IEnumerable<LocationViewModel> QuickLocations
        {
            get { return _locations; }
            set { this.SetProperty(ref _locations, value); }
        }

        public bool CanExecute
        {
            get { return _canExecute; }
            set { this.SetProperty(ref _canExecute, value); }
        }

        /// <summary>
        /// The same button acts as a cancel during a speed test; in every other state it validates
        /// a dedicated-IP protocol and then runs the state's default transition.
        /// </summary>
        public void Execute()
        {
            if (CurrentState?.Status == ApplicationStatus.SpeedTesting)
            {
                Log.Debug($"Executing speedtest from current state {CurrentState?.Status}");
                _eventAggregator.PublishOnUIThread(new SpeedTestCancelRequestedEvent());
                return;
            }

            if (ValidateLocationAndProtocol())
                ExecuteDefaultTransition();
        }

        private void ExecuteDefaultTransition()
        {
            // GetTransition may return null, in which case the call is only logged and nothing
            // runs. Otherwise the transition receives this screen's Parent.
            var transition = CurrentState.GetTransition();
            Log.Debug($"Executing connection transition, from {CurrentState?.Status} to {transition?.Title}");
            transition?.Execute((IScreen)this.Parent);
        }

        /// <summary>
        /// Locations can be changed only while fully disconnected or fully connected, and never
        /// when no state has been set.
        /// </summary>
        public bool CanSelectLocation =>
            CurrentState?.Status.IsOneOf(ApplicationStatus.NotConnected, ApplicationStatus.Connected) ?? false;

        public void SelectLocation()
        {
            _appWindowManager.ShowLocationPicker();
        }

        public bool IsTurbo
        {
            get { return _isTurbo; }
            set { this.SetProperty(ref _isTurbo, value); }
        }
        /// <summary>
        /// Example: with the status Connected, no hint showing and shortcuts off, this is true;
        /// showing any hint makes it false.
        /// </summary>
        public bool CanSelectQuickLocation => CanSelectLocation && ConnectionHints.ActiveItem == null && !IsShortcutsActive;

        public bool IsShortcutsActive
        {
            get { return _isShortcutsActive; }
            set
            {
                if (!this.SetProperty(ref _isShortcutsActive, value))
                    return;

                NotifyOfPropertyChange(nameof(CanSelectQuickLocation));
            }
        }

        /// <summary>
        /// Publishes a pick event instead of connecting directly, so a quick location goes through
        /// the same HandleAsync path as a location chosen in the picker.
        /// </summary>
        public void ConnectToLocation(LocationViewModel location)
        {
            if (location == null)
                return;

            _eventAggregator.PublishOnUIThread(new LocationPickedEvent(location.Location, true));
        }

        public async System.Threading.Tasks.Task HandleAsync(LocationPickedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            var selectedLocation = _locationsService.SelectedLocation;

            // A location counts as already selected only when both its Id and its runtime type
            // match. A different location type with the same Id is treated as a new pick.
            var selectedEqualsMessage = selectedLocation?.Id == message.Location.Id
                                      && selectedLocation?.GetType() == message.Location.GetType();

            if (selectedLocation == null || !selectedEqualsMessage)
            {
                Log.DebugFormat("Setting selectedLocation; current loc is {0}, new loc is {1}",
                    _locationsService.SelectedLocation != null ? _locationsService.SelectedLocation.Name : "null",
                    message.Location.Name);
                _locationsService.SetSelectedLocation(message.Location);
            }

            // For statuses other than NotConnected and Connected, a pick only updates the selected
            // location.
            switch (CurrentState.Status)
            {
                case ApplicationStatus.NotConnected:
                    SetContextLocation(message);
                    // Even for a connect request, nothing starts when a dedicated-IP location is
                    // paired with an unsupported protocol.
                    if (message.MustConnect && ValidateLocationAndProtocol())
                        ExecuteDefaultTransition();
                    break;

                case ApplicationStatus.Connected:
                    // Re-picking the current location does nothing. For a different location, a
                    // nonzero TrafficGuardLevel skips the warning; otherwise the warning is shown,
                    // and the short-circuit means the dialog appears only when the guard level is
                    // zero.
                    if (!selectedEqualsMessage && 
                        (_preferencesService.Preferences.TrafficGuardLevel != 0 || 
                        PromptForInternetIsUnsecure() == MessageBoxResult.OK))
                    {
                        var loc = GetLocationFromMessage(message);
                        // Connect runs on a task that is not awaited, so the handler returns
                        // before the reconnect completes.
                        Task.Factory.StartNew(() =>
                        {
                            _vpnService.Connect(loc, _context.RecommendedClustersOnly, true);
                        });
                    }
                    break;
            }
        }

        private bool ValidateLocationAndProtocol()
        {
            // Only Automatic, Udp and Tcp are accepted, and the check applies only when the
            // context location is a dedicated-IP location; other locations pass with any protocol.
            var invalidProtocols = _preferencesService.Preferences.Protocol != VpnProtocol.Automatic &&
                                   _preferencesService.Preferences.Protocol != VpnProtocol.Udp &&
                                   _preferencesService.Preferences.Protocol != VpnProtocol.Tcp;
            if (_context.Location is DipLocation && invalidProtocols)
            {
                if (ShowDipProtocolWarningDialog())
                    _appWindowManager.ShowOptions((int)Options.OptionsTab.Protocol);

                return false;
            }

            return true;
        }

        private bool ShowDipProtocolWarningDialog()
        {
            const string dipProtocolWarningDialogId = "DipProtocolWarningDialog";

            var dialogResult = _dialogService.ShowGenericDialog(new GenericDialogParams
            {
                DialogId = dipProtocolWarningDialogId,
                MessageText = LanguageHelper.ReadKey("dedicatedip.errors.protocolnotsupported.message.text"),
                WindowTitleText = LanguageHelper.ReadKey("dedicatedip.errors.protocolnotsupported.message.title"),
                OkText = LanguageHelper.ReadKey("dedicatedip.errors.protocolnotsupported.ok.button.text"),
                CancelText = LanguageHelper.ReadKey("dedicatedip.errors.protocolnotsupported.cancel.button.text"),
                CaptionText = LanguageHelper.ReadKey("dedicatedip.errors.protocolnotsupported.caption.text"),
                IsCancelVisible = true
            });

            // Item1 of the dialog result holds the button the user pressed; only OK counts as
            // consent.
            return dialogResult.Item1 == MessageBoxResult.OK;
        }

        private MessageBoxResult PromptForInternetIsUnsecure()
        {
            const string dialogId = "InternetTrafficUnsecureWarning";

            var dialogResult = _dialogService.ShowGenericDialog(new GenericDialogParams
            {
                DialogId = dialogId,
                IsDontShowAgainVisible = true,
                DontShowAgainText = LanguageHelper.ReadKey("internetisunsecuredialog.checkbox.message.text"),
                CaptionText = LanguageHelper.ReadKey("internetisunsecuredialog.message.text"),
                WindowTitleText = LanguageHelper.ReadKey("internetisunsecuredialog.message.title"),
                OkText = LanguageHelper.ReadKey("internetisunsecuredialog.ok.button_label"),
                CancelText = LanguageHelper.ReadKey("internetisunsecuredialog.cancel.button_label"),
                IsCancelVisible = true
            });

            // Returns the raw result, and the caller proceeds only on OK.
            return dialogResult.Item1;
        }

        private void SetContextLocation(LocationPickedEvent message)
        {
            Log.Debug(h => h("Handle: activating location {0}", message.Location.Name));

            // When the current context location is a dedicated IP, the picked location is taken
            // as-is and RecommendedClustersOnly is left unchanged.
            if (_context.Location is DipLocation)
            {
                _context.Location = message.Location;
            }
            else
            {
                // The "DefaultLocation" Id resolves to the entry in AllLocations whose name
                // matches the current default location. SingleOrDefault yields null when no name
                // matches and throws when more than one does.
                _context.Location = message.Location.Id == "DefaultLocation"
                    // For "Rename" to kick in we must set context location same as the current Smart Location.
                    ? _locationsService.AllLocations.SingleOrDefault(x => x.Name == _locationsService.DefaultLocation.Name)
                    : message.Location;
                _context.RecommendedClustersOnly = message.RecommendedClustersOnly;
            }
        }

        /// <summary>
        /// Resolves the "DefaultLocation" Id the same way SetContextLocation does. As a side effect
        /// it stores the message's RecommendedClustersOnly on the context before the caller
        /// connects.
        /// </summary>
        private Location GetLocationFromMessage(LocationPickedEvent message)
        {
            _context.RecommendedClustersOnly = message.RecommendedClustersOnly;
            return message.Location.Id == "DefaultLocation"
                ? _locationsService.AllLocations
                    .SingleOrDefault(x => x.Name == _locationsService.DefaultLocation.Name)
                : message.Location;
        }

        public async System.Threading.Tasks.Task HandleAsync(SpeedTestProgressEvent message, System.Threading.CancellationToken cancellationToken)
        {
            // Forwards the event into the combined stream; Update reads it only while the status
            // is SpeedTesting.
            _speedTestProgress.OnNext(message);
        }

        private void ApplyLocationChanges()
        {
            var defaultLoc = _locationsService.DefaultLocation;
            var location = _context.Location;

            // An empty location is shown as no location. The flag marks whether the location is
            // the default one.
            CurrentLocation = location != null && !location.IsEmpty
                ? new LocationViewModel(_context.Location, location.Id == defaultLoc?.Id)
                : null;

            var normals = defaultLoc != null
                ? new[] {defaultLoc}
                : new Location[0];

            // The default location is removed from the recents because it is already placed first.
            var recents = _locationsService.RecentLocations?.Where(loc => loc.Id != defaultLoc?.Id) ?? new Location[0];

            // Example: default D, recents A, D, B, C and current A give D, A, B, C after
            // concatenation; removing the current A leaves D, B, C, and taking two gives D and B.
            // The query is deferred, so it reads the service's recents and builds new view models
            // each time it is enumerated.
            QuickLocations = normals
                .Concat(recents)
                .Where(loc => loc.Id != CurrentLocation?.Location.Id)
                .Where(loc => !(loc is DipLocation))
                .Take(2)
                .Select(loc => new LocationViewModel(loc, loc.Id == defaultLoc?.Id));
        }

        private void Bind()
        {
            // Seeded with 0 so CombineLatest can emit before the first progress report arrives.
            var progress = _context.ConnectionProgress
                .Select(x => x.Percentage)
                .StartWith(0);

            // States assigned as null are skipped, so the stream carries only real statuses.
            var status = this
                .ObserveProperty(x => x.CurrentState)
                .Where(x => x != null)
                .Select(x => x.Status);

            // None and NotSure both count as waiting for a network, and repeated values are
            // suppressed.
            var isWaitingForNetwork = _coreService.ObserveProperty(x => x.CurrentNetworkStatus)
                .Select(x => x.IsOneOf(NetworkStatus.None, NetworkStatus.NotSure))
                .DistinctUntilChanged();

            // While Connecting or Reconnecting, this emits Quick at once and switches to Slow only after
            // LightwayQuickModeTimeout on the timer scheduler. Every other status yields Quick.
            // Update uses this to leave the status and progress untouched during a connect that
            // finishes within 400 ms.
            var protocolMode = status.Select(result => result.IsOneOf(ApplicationStatus.Connecting, ApplicationStatus.Reconnecting))
                .DistinctUntilChanged()
                .SwitchTo(modeConnecting =>
                    modeConnecting
                        ? Observable.Timer(LightwayQuickModeTimeout, _syncContext.TimerScheduler)
                            .Select(_ => ProtocolMode.Slow)
                            .StartWith(ProtocolMode.Quick)
                        : Observable.Return(ProtocolMode.Quick))
                .DistinctUntilChanged();

            // Seeded with zero progress and no cancel, so the combination does not wait for a
            // speed test to start.
            var speedTestProgress = _speedTestProgress
                .StartWith(new SpeedTestProgressEvent(0, false));

            // CombineLatest emits once every source has a value and again whenever any of them
            // changes. The result is moved onto the dispatcher because Update sets bound
            // properties.
            progress.CombineLatest(status, isWaitingForNetwork, protocolMode, speedTestProgress)
                .ObserveOn(_syncContext.DispatcherScheduler)
                .Subscribe(x =>
                {
                    Update(x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                });
        }

        /// <summary>
        /// Decides what the panel shows for one combination of inputs. Example: Connecting with a
        /// network present first arrives with Quick, so Status and ProgressData keep their previous
        /// values and CanExecute becomes true; if 400 ms pass still connecting, Slow arrives and
        /// the panel shows Connecting with an indeterminate bar.
        /// </summary>
        private void Update(int progress, ApplicationStatus status, bool isWaitingForNetwork, ProtocolMode protocolMode, SpeedTestProgressEvent speedTestProgress)
        {
            Log.Debug("Updating state: " + new {progress, status = status.ToString(), isWaitingForNetwork, protocolMode = protocolMode.ToString(), speedTestProgress}.ToJson());
            switch (status)
            {
                case ApplicationStatus.NotConnected:
                    Status = status;
                    ProgressData = ProgressData.NotStarted;
                    CanExecute = true;
                    break;

                // These guarded cases come before the general Connecting and Reconnecting case, so
                // waiting for a network shows progress at once without waiting for the timer.
                case ApplicationStatus.Reconnecting when isWaitingForNetwork:
                case ApplicationStatus.Connecting when isWaitingForNetwork:
                    Status = status;
                    ProgressData = ProgressData.Indeterminate;
                    CanExecute = true;
                    break;

                case ApplicationStatus.Connected:
                    Status = status;
                    ProgressData = ProgressData.Finished;
                    CanExecute = true;
                    break;

                // The protocolMode stream yields Quick for any status that is not connecting, so
                // this branch normally leaves Status and ProgressData as they were. The button is
                // disabled either way.
                case ApplicationStatus.Activated:
                    if (protocolMode != ProtocolMode.Quick)
                    {
                        Status = status;
                        ProgressData = ProgressData.NotStarted;
                    }

                    CanExecute = false;
                    break;

                case ApplicationStatus.SpeedTesting:
                    Status = status;
                    // The bar follows the speed test's own progress value, and the button is
                    // enabled only when the speed test reports that it can be cancelled.
                    ProgressData = new ProgressData(new AnimatedProgress(speedTestProgress.Progress, AnimatedProgressMode.Normal));
                    CanExecute = speedTestProgress.CanCancel;
                    break;

                case ApplicationStatus.Reconnecting:
                case ApplicationStatus.Connecting:
                    switch (protocolMode)
                    {
                        case ProtocolMode.Slow:
                            Status = status;
                            ProgressData = ProgressData.Indeterminate;
                            CanExecute = true;
                            break;

                        case ProtocolMode.Quick:
                            // During a quick phase the display is frozen, but the button stays
                            // usable for Connecting and is disabled for Reconnecting.
                            CanExecute = status == ApplicationStatus.Connecting;
                            break;
                    }
                    break;

                // Any other status shows a not-started bar with the button disabled.
                default:
                    Status = status;
                    ProgressData = ProgressData.NotStarted;
                    CanExecute = false;
                    break;
            }
        }

        /// <summary>
        /// Quick means a connecting status has not yet lasted LightwayQuickModeTimeout, or that the
        /// status is not a connecting one; Slow means a connect has taken longer than that.
        /// </summary>
        enum ProtocolMode
        {
            Slow,
            Quick
        }
    }
}
