/*
 * Maps each application status to a screen type and its transitions, activates the matching screen
 * when the state machine asks for one, and handles connect, disconnect, quit and restart requests
 * from the rest of the client. The constructor stores its services, starts Bootstrap without
 * waiting for it, and watches status and subscription together to force the free-trial-expired
 * status. Define registers every status on SM, and SetupStateMachine supplies the delegate that
 * turns a state into an active screen. _closeMode is shared state: Quit and Restart set it just
 * before closing, and the Connected status's disconnect action reads it.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Utils;
using BrabeZa.Utils.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Commands;
using BrabeZa.Client.Windows.Managers.ErrorReporting;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.SpeedTest;
using BrabeZa.Client.Windows.X3.Activation;
using BrabeZa.Client.Windows.X3.Activation.FreeTrial;
using BrabeZa.Client.Windows.X3.Activation.Setup;
using BrabeZa.Client.Windows.X3.Activation.SignIn;
using BrabeZa.Client.Windows.X3.Errors;
using BrabeZa.Client.Windows.X3.Simulation;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN;
using BrabeZa.Client.Windows.Languages;
using IDisposable = System.IDisposable;

namespace BrabeZa.Client.Windows.X3 {
    public partial class ShellViewModel : Conductor<IScreen>, IShellViewModel, IDetectActiveWindow, IShell, IDisposable {
        /// <summary>
        /// One logger for every instance; Quit, TryQuit, Restart and StartLocationSearch write to
        /// it.
        /// </summary>
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<ShellViewModel>();
        /// <summary>
        /// Dispose disposes this helper as a whole, so anything added to it lives until the shell
        /// is disposed.
        /// </summary>
        private readonly DisposableHelper _disposables = new DisposableHelper();
        private readonly IUserWebBrowser _browser;
        private readonly IAppContext _context;
        private readonly IApplicationCoreService _coreService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly IDialogService _dialogService;
        private IJumplistMenuProvider _jumplistMenuProvider;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILogsUserService _logsService;
        private readonly ISyncContext _sync;
        private readonly ISettingsService _settings;
        private readonly IUpgradeManager _upgradeManager;
        private readonly ILocationsService _locationsService;
        private readonly ICommandManager _commandManager;
        private readonly IActivationService _activationService;
        private readonly ISystemService _systemService;
        private readonly ITaskbarManager _taskbarManager;
        private readonly IVpnService _vpnService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IAppUIService _appUiService;
        private readonly IUpdateService _updateService;
        private readonly ILoggingService _loggingService;
        private readonly IInstallerService _installerService;
        private readonly IWindowIdleDetector _windowIdleDetector;
        private bool _isStarted;
        private IActiveWindow _activeWindow;
        /// <summary>
        /// Starts as the not-connecting dock icon path.
        /// </summary>
        private string _trayIcon = "/Resources/DockIconNotConnecting.ico";
        /// <summary>
        /// Quit and Restart set this on the UI thread just before TryClose; the Connected status's
        /// disconnect transition reads it to choose between DisconnectAndQuit and a plain
        /// Disconnect.
        /// </summary>
        private ShellCloseMode _closeMode;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        /// <summary>
        /// Only the activation, system, update and logging services are null-checked and throw
        /// ArgumentNullException; the other arguments are stored as given, so a null
        /// eventAggregator fails with a NullReferenceException at the Subscribe call.
        /// </summary>
        public ShellViewModel(
            IXvStateMachine stateMachine,
            IApplicationCoreService coreService,
            ISubscriptionService subscriptionService,
            IVpnService vpnService,
            IAppWindowManager appWindowManager,
            IAppUIService appUiService,
            IAppContext context,
            IEventAggregator eventAggregator,
            IUserWebBrowser browser,
            ITaskbarManager taskbarManager,
            IDialogService dialogService,
            ILogsUserService logsService,
            ISyncContext sync,
            ISettingsService settings,
            IUpgradeManager upgradeManager,
            ILocationsService locationsService,
            ICommandManager commandManager,
            IActivationService activationService,
            IWinTunInstaller winTunInstaller,
            ISystemService systemService,
            IUpdateService updateService,
            ILoggingService loggingService,
            IInstallerService installerService,
            IWindowIdleDetector windowIdleDetector,
            IBuildConfigurationHelper buildConfigurationHelper
        ) {
            SM = stateMachine;
            _eventAggregator = eventAggregator;
            _browser = browser;
            _taskbarManager = taskbarManager;
            _dialogService = dialogService;
            _logsService = logsService;
            _sync = sync;
            _settings = settings;
            _upgradeManager = upgradeManager;
            _locationsService = locationsService;
            _commandManager = commandManager;
            _activationService = activationService ?? throw new ArgumentNullException(nameof(activationService));
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            _updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
            _installerService = installerService;
            _windowIdleDetector = windowIdleDetector;
            _buildConfigurationHelper = buildConfigurationHelper;
            // Registers this instance with the aggregator; the aggregator keeps the reference from
            // here on.
            _eventAggregator.Subscribe(this);
            _coreService = coreService;
            _subscriptionService = subscriptionService;
            _vpnService = vpnService;
            _appWindowManager = appWindowManager;
            _appUiService = appUiService;
            _context = context;
            // Called after every field has been assigned, so Bootstrap sees all services; the
            // constructor does not wait for it and continues at once.
            BootstrapAsync();

            // CombineLatest emits nothing until both a non-null state and a non-null subscription
            // have arrived, then emits on every later change of either. ObserveOn moves only the
            // subscription stream onto the dispatcher, so a status change runs the callback on
            // whatever thread raised it. For example, status SubscriptionExpiredError with a trial
            // type of NONE leaves the status alone, while the same status with any other trial
            // type forces FreeTrialExpired.
            _context.ObserveProperty(x => x.CurrentState)
                .Where(x => x != null)
                .Select(x => x.Status)
                .CombineLatest(
                    _subscriptionService.ObserveProperty(x => x.Subscription)
                        .Where(x => x != null)
                        .ObserveOn(_sync.DispatcherScheduler),
                    (status, subscription) => new {status = status, subscription = subscription}
                )
                .Subscribe(x => {
                        if (x.status == ApplicationStatus.SubscriptionExpiredError &&
                            x.subscription.SubscriptionFreeTrialType != SubscriptionFreeTrialType.NONE) {
                            // Pushes the status from outside the normal transitions; Define
                            // registers FreeTrialExpired with a sign-out transition.
                            SM.ActivateStatusExternally(ApplicationStatus.FreeTrialExpired);
                        }
                    }
                );
        }

        public SimulationViewModel Simulation { get; set; }

        public string WindowTitle {
            get {
                return "BrabeZa ";
            }
        }

        public ITaskbarManager TaskbarManager => _taskbarManager;

        /// <summary>
        /// Keeps the idle detector tracking exactly one window. The old window is deregistered
        /// before the field changes, and the new one is registered after the change notification.
        /// Setting the same instance again does nothing, and setting null only deregisters.
        /// </summary>
        public IActiveWindow ActiveWindow {
            get { return _activeWindow; }
            set {
                if (_activeWindow != value) {
                    if (_activeWindow != null) {
                        _windowIdleDetector.DeRegisterWindow(_activeWindow);
                    }

                    _activeWindow = value;
                    NotifyOfPropertyChange(nameof(ActiveWindow));

                    if (_activeWindow != null) {
                        _windowIdleDetector.RegisterWindow(_activeWindow);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes only what is held in _disposables; the constructor's Rx subscription is not
        /// stored there.
        /// </summary>
        public void Dispose() {
            _disposables.Dispose();
        }

        public IXvStateMachine SM { get; }

        /// <summary>
        /// Runs Bootstrap through Task.Factory.StartNew and awaits it, so the caller returns
        /// immediately. Because this method is async void, an exception from Bootstrap is rethrown
        /// here and not returned to any caller.
        /// </summary>
        private async void BootstrapAsync() {
            await Task.Factory.StartNew(Bootstrap);
        }

        /// <summary>
        /// In debug builds nothing is started; otherwise the installer service is asked to start.
        /// </summary>
        private void StartStoppedServices() {
            // start the services if not debug
            if (!_buildConfigurationHelper.IsDebug) {
                _installerService.StartService();
            }
        }

        /// <summary>
        /// The delegate compares the current ActiveItem with the state's ScreenType. If they
        /// differ, it resolves a new screen from IoC and activates it; otherwise it keeps the
        /// current one. It always returns ActiveItem. Several statuses share VpnViewModel, so
        /// Connecting to Connected keeps the same screen instance, while Connected to NotActivated
        /// resolves an ActivationViewModel. With no active item, IsInstanceOfType returns false, so
        /// the first request always activates a screen.
        /// </summary>
        internal void SetupStateMachine() {
            SM.ActivateScreen =
                state => {
                    if (!state.ScreenType.IsInstanceOfType(ActiveItem)) {
                        var screen = (IScreen) IoC.GetInstance(state.ScreenType, null);
                        this.ActivateItem(screen);
                    }

                    return ActiveItem;
                };
        }

        /// <summary>
        /// The view model is used dynamically, so a type without BusyMsg or IsBusy fails at run
        /// time with a binder exception. The busy flag is set only around the synchronous
        /// ResetState call.
        /// </summary>
        private void BackToHomeWithBusyIndicator<TViewModel>() {
            dynamic viewModel = IoC.Get<TViewModel>();
            viewModel.BusyMsg = "";
            viewModel.IsBusy = true;
            _coreService.ResetState();
            viewModel.IsBusy = false;
        }

        /// <summary>
        /// Used for NetworkError and InternalError. The retry transition moves to Connecting
        /// through RetryConnect. The "Back" loopback stays on the error status and runs the
        /// busy-indicator reset for the same view model type.
        /// </summary>
        private void SetupVanillaErrorScreen<TViewModel>(ApplicationStatus status)
            where TViewModel : Screen {
            SM
                .RegisterStatus<TViewModel>(status).AddTransition(
                    label: LanguageHelper.ReadKey("error.connection_failed_try_again.button_label"),
                    nextStatus: ApplicationStatus.Connecting,
                    action: () => _vpnService.RetryConnect())
                .AddLoopback(
                    id: "Back",
                    title: "Back to Home",
                    perform: () => BackToHomeWithBusyIndicator<TViewModel>());
        }

        /// <summary>
        /// Used for three connection error statuses. The unlabelled transition retries. The
        /// "Connect" transition connects again to the location held in the context, with
        /// changeLocation and auto both false. The "Back" loopback disconnects without naming a
        /// next status.
        /// </summary>
        private void SetupConnectionErrorScreen<TViewModel>(ApplicationStatus status)
            where TViewModel : Screen {
            SM
                .RegisterStatus<TViewModel>(status)
                .AddTransition(label: null, nextStatus: ApplicationStatus.Connecting, action: () => _vpnService.RetryConnect())
                .AddTransition(id: "Connect", nextStatus: ApplicationStatus.Connecting,
                    action: () => _vpnService.Connect(
                        selectedLocation: _context.Location,
                        recommendedOnly: _context.RecommendedClustersOnly,
                        changeLocation: false,
                        auto: false),
                    label: "CONNECT")
                .AddLoopback(
                    id: "Back",
                    title: null,
                    perform: () => _vpnService.Disconnect());
        }

        /// <summary>
        /// Registers each ApplicationStatus with its screen type, an optional title, and its
        /// transitions; each status is set up once here. AvailableAsCommand exposes the preceding
        /// transition through the command manager. For NotConnected, its callback also assigns the
        /// command to ConnectionCommand on its first argument.
        /// </summary>
        internal void Define() {
            // Short alias passed to every AvailableAsCommand call below.
            ICommandManager cm = _commandManager;

            SM.RegisterStatus<SetupViewModel>(ApplicationStatus.Installing,
                LanguageHelper.ReadKey("setup.set_up_vpn.title"));
            SM.RegisterStatus<InstallationErrorViewModel>(ApplicationStatus.InstallationError,
                LanguageHelper.ReadKey("setup.installation_failed.title"));
            SM.RegisterStatus<RepairInstallationViewModel>(ApplicationStatus.Repairing,
                LanguageHelper.ReadKey("setup.repair_installation.title"));
            SM.RegisterStatus<UpgradingInstallationViewModel>(ApplicationStatus.Upgrading,
                "CHANGE ME - Upgrading");
            // Connect(locationId) runs whatever transition GetTransition returns while in this
            // status, after it has set the context location.
            SM.RegisterStatus<VpnViewModel>(ApplicationStatus.NotConnected,
                    LanguageHelper.ReadKey("main_screen.status_vpn_not_connected.text"))
                .AddTransition(
                    label: "CONNECT",
                    nextStatus: ApplicationStatus.Connecting,
                    action: () => _vpnService.Connect(
                        selectedLocation: _context.Location,
                        recommendedOnly: _context.RecommendedClustersOnly,
                        changeLocation: false,
                        auto: false)
                ).AvailableAsCommand(null, cm, (x, cmd) => x.ConnectionCommand = cmd)
                .AddTransition(
                    id: "SignOut",
                    label: "Sign Out",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _activationService.SignOut());

            // Cancel is tied to connection progress: at 60 percent the condition is true and
            // cancelling is offered, at 80 percent it is false. CancelConnection only disconnects.
            SM.RegisterStatus<VpnViewModel>(ApplicationStatus.Connecting,
                    LanguageHelper.ReadKey("main_screen.status_vpn_connecting.text"))
                .AddTransition(
                    label: LanguageHelper.ReadKey("systray_cancel.button_label"),
                    nextStatus: ApplicationStatus.NotConnected,
                    action: CancelConnection,
                    conditionObservable:
                    _context.ConnectionProgress.Select(x => x.Percentage < 75)
                )
                .AvailableAsCommand(null, cm);

            // The disconnect action branches on _closeMode, so a disconnect that runs after Quit
            // has set the mode uses DisconnectAndQuit, while Restart or the default mode uses a
            // plain Disconnect.
            SM.RegisterStatus<VpnViewModel>(ApplicationStatus.Connected,
                    LanguageHelper.ReadKey("main_screen.status_vpn_connected.text"))
                .AddTransition(
                    label: LanguageHelper.ReadKey("systray_disconnect.button_label"),
                    nextStatus: ApplicationStatus.Disconnecting,
                    action: () => {
                        if (_closeMode == ShellCloseMode.Quit) {
                            _vpnService.DisconnectAndQuit();
                        } else {
                            _vpnService.Disconnect();
                        }
                    })
                .AvailableAsCommand(null, cm, FontWeights.DemiBold)
                .AddTransition(
                    id: "Reconnect",
                    label: LanguageHelper.ReadKey("main_screen.status_vpn_reconnecting.text"),
                    nextStatus: ApplicationStatus.Reconnecting,
                    action: () => _vpnService.RetryConnect())
            ;

            // Registered with a title but no transitions.
            SM.RegisterStatus<VpnViewModel>(ApplicationStatus.Disconnecting,
                LanguageHelper.ReadKey("main_screen.status_vpn_disconnecting.text"));

            SM.RegisterStatus<VpnViewModel>(ApplicationStatus.Reconnecting,
                    LanguageHelper.ReadKey("main_screen.status_vpn_reconnecting.text"))
                .AddTransition(
                    label: LanguageHelper.ReadKey("systray_cancel.button_label"),
                    nextStatus: ApplicationStatus.NotConnected,
                    action: () => _vpnService.Disconnect())
                .AvailableAsCommand(null, cm);

            // Activate decides between free-trial signup and code sign-in from the activation
            // screen's current state.
            SM.RegisterStatus<ActivationViewModel>(ApplicationStatus.NotActivated)
                .AddTransition(
                    label: LanguageHelper.ReadKey("sign_in.ok.button_label"),
                    nextStatus: ApplicationStatus.Activating,
                    action: Activate);

            SM.RegisterStatus<ActivationViewModel>(ApplicationStatus.Activating);

            SM.RegisterStatus<ActivationViewModel>(ApplicationStatus.Activated)
                .AddTransition(
                    label: "Start Using",
                    nextStatus: ApplicationStatus.NotConnected,
                    action: () => _coreService.ClearActivationError());

            // "Back" clears the activation error and returns to NotActivated; "OK" repeats
            // Activate and goes to Activating.
            SM.RegisterStatus<ActivationViewModel>(ApplicationStatus.ActivationError, "Activation Error")
                .AddTransition(
                    label: "Back",
                    id: "Reset",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _coreService.ClearActivationError())
                .AddTransition(
                    label: "OK",
                    nextStatus: ApplicationStatus.Activating,
                    action: Activate);

            // Entered through the constructor's status and subscription watch; the single
            // unlabelled transition signs out.
            SM.RegisterStatus<FreeTrialExpiredViewModel>(ApplicationStatus.FreeTrialExpired)
                .AddTransition(
                    label: null,
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _activationService.SignOut()
                );

            // "Sign Out" leaves for NotActivated; "Contact Us" is a loopback that only opens the
            // Login url in the user's browser.
            SM.RegisterStatus<LicenseExpiredErrorViewModel>(ApplicationStatus.LicenseRevokedError)
                .AddTransition(
                    id: "SignOut",
                    label: "Sign Out",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _activationService.SignOut()
                )
                .AddLoopback(
                    id: "ContactUs",
                    title: "Contact Us",
                    perform: () => _browser.OpenUrl(u => u.Login)
                );

            // Both transitions sign out and lead to NotActivated; only the second carries an id
            // and a label.
            SM.RegisterStatus<SubscriptionExpiredViewModel>(ApplicationStatus.SubscriptionExpiredError)
                .AddTransition(
                    label: null,
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _activationService.SignOut()
                )
                .AddTransition(
                    id: "SignOut",
                    label: "Sign Out",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _activationService.SignOut()
                );

            // "Back to Home" disconnects and targets NotConnected; "Sign Out" targets
            // NotActivated.
            SM.RegisterStatus<DuplicateLicenseErrorViewModel>(ApplicationStatus.DuplicateLicenseUsedError)
                .AddTransition(
                    id: "Back",
                    label: "Back to Home",
                    nextStatus: ApplicationStatus.NotConnected,
                    action: () => _vpnService.Disconnect()
                )
                .AddTransition(
                    id: "SignOut",
                    label: "Sign Out",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _activationService.SignOut()
                );

            // Unlike Activate, "OK" here always retries code sign-in, even if the user started
            // from free-trial signup.
            SM.RegisterStatus<ActivationViewModel>(ApplicationStatus.NetworkError_NotActivated)
                .AddTransition(
                    label: "OK",
                    nextStatus: ApplicationStatus.Activating,
                    action: () => _activationService.SignInWithCode(IoC.Get<ISignInViewModel>().CleanActivationCode)
                )
                .AddTransition(
                    id: "Reset",
                    label: "Back",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _coreService.ClearActivationError()
                );

            // "Back" resets the core state instead of clearing only the activation error.
            SM.RegisterStatus<InternalErrorViewModel>(ApplicationStatus.InternalError_NotActivated)
                .AddTransition(
                    id: "Back",
                    label: "Back",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _coreService.ResetState()
                )
                .AddLoopback(
                    id: "ContactUs",
                    title: "Contact Us",
                    perform: () => _browser.OpenUrl(u => u.FixedContactUs)
                );

            // Labelled "Sign In" but runs SignOut, which lands on NotActivated, the sign-in
            // screen.
            SM.RegisterStatus<ForcedSignoutErrorViewModel>(ApplicationStatus.ForcedSignout)
                .AddTransition(
                    label: "Sign In",
                    nextStatus: ApplicationStatus.NotActivated,
                    action: () => _activationService.SignOut()
                );

            // Retry-and-back layout for network errors, drawn with the generic error view model.
            SetupVanillaErrorScreen<ErrorViewModel>(ApplicationStatus.NetworkError);

            // ConnectionError and ConnectionSetupError share one screen type and one set of
            // transitions.
            SetupConnectionErrorScreen<ConnectionErrorViewModel>(ApplicationStatus.ConnectionError);
            SetupConnectionErrorScreen<ConnectionErrorViewModel>(ApplicationStatus.ConnectionSetupError);
            SetupConnectionErrorScreen<DipServerOfflineViewModel>(ApplicationStatus.ConnectionErrorDipServerOffline);

            SetupVanillaErrorScreen<InternalErrorViewModel>(ApplicationStatus.InternalError);

            // Registered with no transitions, so the screen offers no state-machine actions.
            SM.RegisterStatus<FraudsterViewModel>(ApplicationStatus.FraudsterError);

            SM.RegisterStatus<GuestViewModel>(ApplicationStatus.Guest);

            // The target status is SpeedTesting itself; the action cancels the running test
            // through the SpeedTestViewModel resolved from IoC.
            SM.RegisterStatus<VpnViewModel>(ApplicationStatus.SpeedTesting,
                LanguageHelper.ReadKey("main_screen.status_speed_test_running.text")).AddTransition(
                label: "stop test",
                nextStatus: ApplicationStatus.SpeedTesting,
                action: () => IoC.Get<SpeedTestViewModel>().CancelTest());

            SM.RegisterStatus<EngineUnavailableViewModel>(ApplicationStatus.EngineUnavailable);
            SM.RegisterStatus<EngineUnreachableViewModel>(ApplicationStatus.EngineUnreachable);

            // Loading and Unknown both show LoadingViewModel, so a status the client cannot yet
            // classify looks like loading.
            SM.RegisterStatus<LoadingViewModel>(ApplicationStatus.Loading);
            SM.RegisterStatus<LoadingViewModel>(ApplicationStatus.Unknown);

            // The "as" cast yields null when the exception object is not an Exception, and that
            // null is passed on to the reporter as is.
            SM.UnhandledException += (s, e) => {
                UnhandledExceptionHandler.DoHandleExceptionAndReport(e.ExceptionObject as Exception, false, true);
            };
        }

        /// <summary>
        /// Reads the activation screen at call time: if it shows free-trial signup, the entered
        /// email starts a trial; otherwise the cleaned activation code is used to sign in.
        /// </summary>
        private void Activate() {
            if (IoC.Get<IActivationViewModel>().IsActiveScreenFreeTrialSignup) {
                _activationService.StartFreeTrial(
                    email: IoC.Get<IFreeTrialSignUpViewModel>().Email);
            } else {
                _activationService.SignInWithCode(
                    activationCode: IoC.Get<ISignInViewModel>().CleanActivationCode);
            }
        }

        private void CancelConnection() {
            _vpnService.Disconnect();
        }

        /// <summary>
        /// Acts only in NotConnected. The location is looked up by Id, and FirstOrDefault returns
        /// the first match or null. The context location is assigned even when no match exists, so
        /// an unknown id clears the selection and no transition runs.
        /// </summary>
        public void Connect(string locationId) {
            if (SM.CurrentState.Status == ApplicationStatus.NotConnected) {
                _context.Location = IoC.Get<ILocationsService>().AllLocations.FirstOrDefault(x => x.Id == locationId);
                if (_context.Location != null) {
                    var transition = SM.CurrentState.GetTransition();
                    transition?.Execute();
                }
            }
        }

        /// <summary>
        /// Acts only in Connected or Connecting, where the transition GetTransition returns is
        /// executed; in any other status the call does nothing.
        /// </summary>
        public void Disconnect() {
            if (SM.CurrentState.Status.IsOneOf(
                ApplicationStatus.Connected,
                ApplicationStatus.Connecting)) {
                SM.CurrentState.GetTransition().Execute();
            }
        }

        public bool IsInstalling { get; set; }

        /// <summary>
        /// Opens the picker with no preselected screen type and starts its search once the screen
        /// is initialised.
        /// </summary>
        public void StartLocationSearch() {
            Log.Debug("Location picker is opening with ctrl+f");
            _appWindowManager.ShowLocationPicker(openToScreenType: null, onInitialization: screen => screen.StartSearch() );
        }

        public void ShortcutSimulator() {
        }

        public void ShortcutQuit() {
        }

        public void ShortcutOptions() {
        }

        public void ShortcutHelp() {
        }

        public void ShortcutDiagnostics() {
        }

        /// <summary>
        /// Secondary windows are closed first. Then, on the UI thread and after a 50 ms pause,
        /// _closeMode is set to Quit before TryClose so that closing handlers see it.
        /// </summary>
        public void Quit() {
            Log.Info("Quitting");
            _appWindowManager.CloseSecondaryWindows();
            Execute.OnUIThreadAsync(async () => {
                Thread.Sleep(50);
                _closeMode = ShellCloseMode.Quit;
                Log.Debug("Closing main window");
                this.TryClose();
            });
        }

        /// <summary>
        /// Only in a connection status does the user get asked to confirm; declining leaves the app
        /// running. In any other status the app quits at once.
        /// </summary>
        public void TryQuit() {
            Log.Info("Trying to quit");
            if (ApplicationStatusHelper.IsConnection(_context.CurrentStatus)) {
                Log.Info("We are in connection state, requesting disconnect confirmation from the user");
                if (GetQuitDisconnectConfirmation()) {
                    Quit();
                }

            } else {
                Quit();
            }

        }

        /// <summary>
        /// Item1 of the dialog result is compared with OK, so Cancel or any other result counts as
        /// no.
        /// </summary>
        private bool GetQuitDisconnectConfirmation() {
            return _dialogService.ShowGenericDialog(new GenericDialogParams {
                    DialogId = "ConfirmAppQuitWhenConnected",
                    CaptionText = LanguageHelper.ReadKey("quit_disconnect_dialog.message.text"),
                    WindowTitleText = LanguageHelper.ReadKey("quit_disconnect_dialog.message.title"),
                    OkText = LanguageHelper.ReadKey("quit_disconnect_dialog.ok.button_label"),
                    CancelText = LanguageHelper.ReadKey("quit_disconnect_dialog.cancel.button_label"),
                    DontShowAgainText = LanguageHelper.ReadKey("quit_disconnect_dialog.checkbox.message.text"),
                    IsDontShowAgainVisible = true,
                    IsCancelVisible = true
                }).Item1 == MessageBoxResult.OK;
        }

        /// <summary>
        /// Same sequence as Quit, but _closeMode becomes Restart, which makes the Connected
        /// disconnect action use a plain Disconnect.
        /// </summary>
        public void Restart() {
            Log.Info("Trying to restart");
            _appWindowManager.CloseSecondaryWindows();
            Execute.OnUIThreadAsync(async () => {
                Thread.Sleep(50);
                _closeMode = ShellCloseMode.Restart;
                this.TryClose();
            });
        }

        /// <summary>
        /// Opens the fixed contact page in the user's browser without changing the status.
        /// </summary>
        public void ContactUsWeb() {
            _browser.OpenUrl(u => u.FixedContactUs);
        }
    }
}
