/*
 * Drives the main VPN screen as a Caliburn.Micro conductor whose child screens are all active
 * together, and passes each new application state to the children that track it. On construction
 * it merges three readiness signals into IsInitialised: a non-empty context location, a default
 * location and loaded preferences. The first activation that happens while initialised starts the
 * startup sequence: fix the protocol, auto-connect, report an install or upgrade, and allow hints
 * to be hidden. After an upgrade, the post-upgrade setup screen is shown first, and the sequence
 * waits until that screen is deactivated. Shortcuts and ads are re-evaluated when the state, the
 * shortcuts setting or the shortcuts hint changes, and subscriptions made on activation are
 * released on deactivation.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.UIEvents;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.Activation;
using BrabeZa.Client.Windows.X3.Bumps;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN.Hints;
using BrabeZa.Client.Windows.X3.VPN.Locations;
using BrabeZa.Client.Windows.X3.VPN.Notifications;
using BrabeZa.Client.Windows.X3.VPN.Protocols;
using BrabeZa.Client.Windows.X3.VPN.Setup;
using BrabeZa.Client.Windows.X3.VPN.Shortcuts;
using BrabeZa.Client.Windows.X3.VPN.SubscriptionErrors;
using BrabeZa.Client.Windows.X3.VPN.BugReport;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils;
using BrabeZa.Utils.Disposables;
using BrabeZa.Utils.Services.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Caliburn.Micro;
using Common.Logging;
using IReportingService = BrabeZa.Utils.Services.Reporting.IReportingService;

namespace BrabeZa.Client.Windows.X3.VPN
{
    public partial class VpnViewModel : Conductor<IScreen>.Collection.AllActive,
                                IVpnViewModel,
                                IHandle<ShowingSetLoggingHasBeenRequested>
    {
        /// <summary>
        /// Event name passed to the reporting service by SendReport, with a null payload, on a
        /// first run or the first run after an upgrade.
        /// </summary>
        public const string InstallUpgradeEventName = "Install / Upgrade";

        #region Declarations & Instantiations

        public IMoreMenuViewModel MoreMenu { get; }

        public IConnectionStateViewModel ConnectionState { get; }

        public INotificationsViewModel Notifications { get; }

        public ISubscriptionErrorViewModel SubscriptionError { get; }

        public IShortcutsViewModel Shortcuts { get; }

        public IAdsViewModel Ads { get; }

        public IPostUpgradeSetupViewModel PostUpgradeSetup { get; }

        public ISetLoggingViewModel SetLogging { get; }

        public IBugReportViewModel BugReport { get; }

        public IBugReportHintViewModel BugReportHint { get; }

        public ISetupOtherDevicesBumpViewModel SetupOtherDevicesBump { get; }

        public ISetPasswordBumpViewModel SetPasswordBump { get; }

        public IPasswordManagerBumpViewModel PasswordManagerBump { get; }

        public IAdvancedProtectionBumpViewModel AdvancedProtectionBump { get; }

        public IDipNotConfiguredBumpViewModel DipNotConfiguredBump { get; }

        private static readonly ILog Log = LogManager.GetLogger<VpnViewModel>();

        private readonly IAppContext _context;
        private readonly IApplicationCoreService _coreService;
        private readonly ILocationsService _locationsService;
        private readonly IPreferencesService _preferencesService;
        private readonly IDialogService _dialogService;
        private readonly IVpnService _vpnService;
        private readonly ISettingsService _settingsService;
        private readonly IUpgradeManager _upgradeManager;
        private readonly IReportingService _reportingService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IShortcutInitializer _shortcutInitialiser;
        private readonly IPreConnectionHintViewModel _preConnectionHint;
        private readonly IProtocolCancellationDialogViewModel _protocolCancellationDialog;

        /// <summary>
        /// Collects the subscriptions made in OnActivateAsync so that OnDeactivateAsync can dispose
        /// them together when the screen deactivates.
        /// </summary>
        private readonly DisposableHelper _activeSubscriptions = new DisposableHelper();

        /// <summary>
        /// Stays false until SubscribeToInitialised has run the startup steps, and HideHints
        /// ignores every call while it is false.
        /// </summary>
        private bool _isAllowedToHideHints;
        private bool _isInitialised;

        /// <summary>
        /// Backing field for CurrentState, which compares against it to decide whether the child
        /// screens need the new value.
        /// </summary>
        private IState<ApplicationStatus, StatusParams> _currentState;

        #endregion

        #region Constructor

        /// <summary>
        /// Every argument except the unused-looking ones goes into a field or property, and each
        /// checked argument throws ArgumentNullException when null. The observable wiring set up
        /// here runs once per instance, not on each activation.
        /// </summary>
        public VpnViewModel(IAppContext context,
                            IApplicationCoreService coreService,
                            ILocationsService locationsService,
                            IPreferencesService preferencesService,
                            IDialogService dialogService,
                            IVpnService vpnService,
                            ISettingsService settingsService,
                            ISyncContext syncContext,
                            IUpgradeManager upgradeManager,
                            IWifiService wifiService,
                            IReportingService reportingService,
                            IBuildConfigurationHelper buildConfigurationHelper,
                            IEventAggregator eventAggregator,
                            IShortcutInitializer shortcutInitialiser,
                            IMoreMenuViewModel moreMenu,
                            IBugReportViewModel bugReport,
                            IBugReportHintViewModel bugReportHint,
                            ISetLoggingViewModel setLoggingViewModel,
                            IConnectionStateViewModel connectionState,
                            INotificationsViewModel notifications,
                            IPreConnectionHintViewModel preConnectionHint,
                            IAdsViewModel ads,
                            ISubscriptionErrorViewModel subscriptionError,
                            IShortcutsViewModel shortcuts,
                            IProtocolCancellationDialogViewModel protocolCancellationDialog,
                            IPostUpgradeSetupViewModel postUpgradeSetup,
                            ISetupOtherDevicesBumpViewModel setupOtherDevicesBump,
                            ISetPasswordBumpViewModel setPasswordBump,
                            IPasswordManagerBumpViewModel passwordManagerBump,
                            IAdvancedProtectionBumpViewModel advancedProtectionBump,
                            IDipNotConfiguredBumpViewModel dipNotConfiguredBump)
        {
            if (locationsService == null)
                throw new ArgumentNullException(nameof(locationsService));
            if (syncContext == null)
                throw new ArgumentNullException(nameof(syncContext));
            if (wifiService == null)
                throw new ArgumentNullException(nameof(wifiService));
            if (eventAggregator == null)
                throw new ArgumentNullException(nameof(eventAggregator));

            _context = context ?? throw new ArgumentNullException(nameof(context));
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _locationsService = locationsService;
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _vpnService = vpnService ?? throw new ArgumentNullException(nameof(vpnService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _upgradeManager = upgradeManager ?? throw new ArgumentNullException(nameof(upgradeManager));
            _reportingService = reportingService ?? throw new ArgumentNullException(nameof(reportingService));
            _buildConfigurationHelper = buildConfigurationHelper ?? throw new ArgumentNullException(nameof(buildConfigurationHelper));
            _shortcutInitialiser = shortcutInitialiser ?? throw new ArgumentNullException(nameof(shortcutInitialiser));
            MoreMenu = moreMenu ?? throw new ArgumentNullException(nameof(moreMenu));
            BugReport = bugReport ?? throw new ArgumentNullException(nameof(bugReport));
            BugReportHint = bugReportHint ?? throw new ArgumentNullException(nameof(bugReportHint));
            SetLogging = setLoggingViewModel ?? throw new ArgumentNullException(nameof(setLoggingViewModel));
            ConnectionState = connectionState ?? throw new ArgumentNullException(nameof(connectionState));
            Notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
            SubscriptionError = subscriptionError ?? throw new ArgumentNullException(nameof(subscriptionError));
            Ads = ads ?? throw new ArgumentNullException(nameof(ads));
            Shortcuts = shortcuts ?? throw new ArgumentNullException(nameof(shortcuts));
            _preConnectionHint = preConnectionHint ?? throw new ArgumentNullException(nameof(preConnectionHint));
            _protocolCancellationDialog = protocolCancellationDialog ?? throw new ArgumentNullException(nameof(protocolCancellationDialog));
            AdvancedProtectionBump = advancedProtectionBump ?? throw new ArgumentNullException(nameof(advancedProtectionBump));
            PostUpgradeSetup = postUpgradeSetup ?? throw new ArgumentNullException(nameof(postUpgradeSetup));
            SetupOtherDevicesBump = setupOtherDevicesBump ?? throw new ArgumentNullException(nameof(setupOtherDevicesBump));
            SetPasswordBump = setPasswordBump ?? throw new ArgumentNullException(nameof(setPasswordBump));
            PasswordManagerBump = passwordManagerBump ?? throw new ArgumentNullException(nameof(passwordManagerBump));
            DipNotConfiguredBump = dipNotConfiguredBump ?? throw new ArgumentNullException(nameof(dipNotConfiguredBump));

            // Registers this instance with the event aggregator so that HandleAsync receives
            // ShowingSetLoggingHasBeenRequested messages.
            eventAggregator.Subscribe(this);

            // We need all services initialised so we don't proceed incorrectly with autoconnect
            // & installation, etc.
            Observable.CombineLatest(new IObservable<bool>[]
                        {
                            context.ObserveProperty(x => x.Location).Select(x => x != null && !x.IsEmpty),
                            locationsService.ObserveProperty(x => x.DefaultLocation).Select(x => x != null),
                            _preferencesService.ObserveProperty(x => x.Preferences).Select(x => x != null)
                        })
                      .ObserveOn(syncContext.DispatcherScheduler)
                      .Subscribe(init => IsInitialised = init.All(isInit => isInit));

            // Hints should be displayed *after* the protocol has been fixed and the initial auto-connect has happened
            // Otherwise, we might show first-connection hints when we're close to connecting
            this.ObserveActivated()
                .CombineLatest(this.ObserveProperty(x => x.IsInitialised).WhereTrue(), (_, __) => Unit.Default)
                .FirstAsync()
                .Subscribe(
                    unit =>
                {
                    // Runs once, the first time activation and a true IsInitialised have both been
                    // seen, because FirstAsync completes the chain after the first combined value.
                    if (_upgradeManager.IsFirstActivationAfterUpgrade)
                    {
                        Log.Info("First activation detected after upgrade");
                        // The deactivation subscription is made before the setup screen is
                        // activated, and FirstAsync limits it to the first deactivation, so the
                        // startup sequence waits for the user to leave that screen.
                        PostUpgradeSetup.ObserveDeactivated()
                            .FirstAsync()
                            .Subscribe(_ =>
                            {
                                Log.Info("Subscribing for initialized after deactivation");
                                SubscribeToInitialised();
                            });
                        // Adds the post-upgrade setup screen as an active item of this conductor.
                        this.ActivateItem(PostUpgradeSetup);
                    }
                    else
                    {
                        Log.Info("Subscribing for initialized");
                        // No upgrade was detected, so the startup sequence only waits for
                        // IsInitialised.
                        SubscribeToInitialised();
                    }
                });

            // Each change of the setting re-evaluates both shortcuts and ads, because the decision
            // about ads can depend on whether shortcuts are shown.
            _settingsService.ObserveProperty(x => x.ShowShortcutsAfterVPNConnects).Subscribe(x =>
            {
                ToggleShortcuts();
                ToggleAds();
            });
        }

        #endregion

        /// <summary>
        /// The five fixed children are added to Items before the base call, so the AllActive
        /// conductor activates them together with itself.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            Items.AddRange(new IScreen[] { MoreMenu, ConnectionState, Notifications, BugReport, BugReportHint });

            _shortcutInitialiser.Initialise();

            // Whenever the shortcuts hint becomes active or inactive, ads are re-evaluated. The
            // subscription is stored in _activeSubscriptions so that deactivation ends it.
            Shortcuts.Hint
                .ObserveProperty(x => x.IsActive)
                .Subscribe(_ => ToggleAds())
                .DeferredDispose(_activeSubscriptions);

            await base.OnActivateAsync(cancellationToken);
        }

        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // The subscription error is closed and the activation subscriptions are released
            // before the base deactivation, which then deactivates the child items.
            SubscriptionError.Close();
            _activeSubscriptions.Dispose();
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        #region Properties

        /// <summary>
        /// The bug report UI is shown only for pre-release builds.
        /// </summary>
        public bool IsBugReportVisible => _buildConfigurationHelper.IsPreReleaseBuild;

        /// <summary>
        /// Before any state has been set, this returns the enum's default value, which AutoConnect
        /// then compares with NotConnected.
        /// </summary>
        public ApplicationStatus CurrentStatus => CurrentState?.Status ?? default(ApplicationStatus);

        public IState<ApplicationStatus, StatusParams> CurrentState
        {
            get => _currentState;
            set
            {
                // SetProperty returns false when the value is unchanged. In that case the children
                // are not updated and shortcuts and ads are not re-toggled.
                if (!this.SetProperty(ref _currentState, value))
                {
                    return;
                }
                // The new state goes to the three children that track it, then the more menu's
                // enabled flag is refreshed and shortcuts and ads are re-evaluated, since each of
                // them depends on the status.
                ConnectionState.CurrentState = value;
                MoreMenu.CurrentState = value;
                AdvancedProtectionBump.CurrentState = value;
                NotifyOfPropertyChange(() => IsMoreMenuEnabled);
                ToggleShortcuts();
                ToggleAds();
            }
        }

        /// <summary>
        /// Set on the dispatcher by the constructor's combined signal. It is true only while all
        /// three sources are ready, and it can go back to false if one of them later becomes null
        /// or empty.
        /// </summary>
        public bool IsInitialised
        {
            get => _isInitialised;
            set => this.SetProperty(ref _isInitialised, value);
        }

        /// <summary>
        /// Becomes true once, at the end of the startup sequence in SubscribeToInitialised.
        /// </summary>
        public bool IsAllowedToHideHints
        {
            get => _isAllowedToHideHints;
            set => this.SetProperty(ref _isAllowedToHideHints, value);
        }

        #endregion

        /// <summary>
        /// Waits for the first true IsInitialised, then runs the startup steps in order: protocol
        /// fix, auto-connect, install or upgrade report. Only after these does it let hints be
        /// hidden, so first-connection hints are not cleared before the initial auto-connect.
        /// </summary>
        private void SubscribeToInitialised()
        {
            this.ObserveProperty(x => x.IsInitialised)
                .FirstAsync(isInit => isInit)
                .Subscribe(x => 
                {
                    TryFixProtocol();
                    AutoConnect();
                    SendReport();

                    Log.Debug("IsAllowedToHideHints set true");
                    IsAllowedToHideHints = true;
                });
        }

        /// <summary>
        /// The dialog receives the protocol read from preferences before ChangeProtocolToAuto
        /// overwrites it, so it names the protocol being replaced rather than Automatic.
        /// </summary>
        public void ChangeCanceledProtocolToAuto()
        {
            _protocolCancellationDialog.Protocol = _preferencesService.Preferences.Protocol;
            _dialogService.ShowGenericDialog(_protocolCancellationDialog);
            ChangeProtocolToAuto();
        }

        /// <summary>
        /// Disconnects first if a connection is active or in progress, then sets the protocol to
        /// Automatic on the current preferences object and saves it by passing that same object to
        /// SetPreferences.
        /// </summary>
        private void ChangeProtocolToAuto()
        {
            // If the VPN is connected or connecting, disconnect it first
            if (_coreService.CurrentStatus.IsOneOf(ApplicationStatus.Connecting, ApplicationStatus.Connected))
            {
                _vpnService.Disconnect();
            }

            _preferencesService.Preferences.Protocol = VpnProtocol.Automatic;
            _preferencesService.SetPreferences(_preferencesService.Preferences);
        }

        /// <summary>
        /// Three guards apply in turn: the auto-connect preference must be on, the status must be
        /// NotConnected, and there must be a recent location. For example, with auto-connect on and
        /// NotConnected but an empty RecentLocations list, FirstOrDefault returns null and nothing
        /// is connected or logged.
        /// </summary>
        private void AutoConnect()
        {
            if (!_preferencesService.Preferences.Autoconnect)
            {
                Log.Info("Autoconnect is not enabled");
                return;
            }

            // CurrentStatus is derived from CurrentState. A Connecting or Connected status set
            // before startup therefore blocks a second connection attempt.
            if (CurrentStatus != ApplicationStatus.NotConnected)
            {
                Log.Info("Skipping autoconnect: already connected or connecting");
                return;
            }

            // The most recent location, taken as the first entry of RecentLocations, is the
            // auto-connect target.
            if (_locationsService.RecentLocations.FirstOrDefault() != null)
            {
                Log.Info(string.Format("AutoConnecting to {0}", _locationsService.RecentLocations.FirstOrDefault()));

                _vpnService.Connect(
                    _locationsService.RecentLocations.FirstOrDefault(),
                    changeLocation: false,
                    recommendedOnly: false,
                    auto: true);
            }
        }

        /// <summary>
        /// Returns without reporting unless this is a first run or the first run after an upgrade.
        /// Either of those flags alone is enough to send the event.
        /// </summary>
        private void SendReport()
        {
            if (!_upgradeManager.IsFirstRun && !_upgradeManager.IsFirstRunAfterUpgrade)
            {
                return;
            }

            _reportingService.ReportEvent(InstallUpgradeEventName, null);
        }

        #region Help and Hints

        /// <summary>
        /// Has no effect until the startup sequence has set IsAllowedToHideHints. Once allowed, it
        /// hides both the pre-connection hint and the bug report hint.
        /// </summary>
        public void HideHints()
        {
            Log.Debug($"Hide hints - IsAllowedToHideHints: {IsAllowedToHideHints}");

            if (!IsAllowedToHideHints)
            {
                return;
            }

            _preConnectionHint.Hide();
            BugReportHint.Hide();
        }

        /// <summary>
        /// Setting CancelAnimation to true and then back to false pulses the flag on every toggle.
        /// Shortcuts are shown only when the status is Connected, the post-connection hint has been
        /// shown and the setting is on, and ConnectionState.IsShortcutsActive mirrors that
        /// decision. For example, if the status is Connected and the hint has been shown but the
        /// setting is off, the shortcuts are closed and the flag is set to false.
        /// </summary>
        private void ToggleShortcuts()
        {
            Shortcuts.CancelAnimation = true;
            Shortcuts.CancelAnimation = false;

            if (CurrentState?.Status == ApplicationStatus.Connected
                && _settingsService.HasPostConnectionHintBeenShown
                && _settingsService.ShowShortcutsAfterVPNConnects)
            {
                this.ActivateItem(Shortcuts);
                ConnectionState.IsShortcutsActive = true;
            }
            else
            {
                // Passing close: true closes the shortcuts screen rather than only deactivating
                // it, and this happens even if it was never activated.
                this.DeactivateItem(Shortcuts, close: true);
                ConnectionState.IsShortcutsActive = false;
            }
        }

        /// <summary>
        /// Activates the SetLogging child whenever any publisher sends this message through the
        /// event aggregator.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(ShowingSetLoggingHasBeenRequested message, System.Threading.CancellationToken cancellationToken) => this.ActivateItem(SetLogging);

        #endregion

    }

}
