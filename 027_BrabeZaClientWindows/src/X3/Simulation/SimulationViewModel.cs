/*
 * Backs a developer simulation panel that forces the rest of the client into chosen states without
 * real events. It pushes statuses into the shell's state machine, activates or toggles hint,
 * notification and promo screens resolved from the IoC container, overrides feature flags and
 * subscription data, and launches the separate notification executable with one verb per scenario.
 * Activation loads the overridable feature list and a user id from the app service. The
 * _isDisabled flag is shared by the adapter, pre-connection hint and shortcut toggles, so each
 * reads whatever state the last of them left, while SetSubscription must precede
 * ResetSubscription, an order the Can properties enforce.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Options;
using BrabeZa.Client.Windows.SpeedTest;
using BrabeZa.Client.Windows.X3.Activation;
using BrabeZa.Client.Windows.X3.Activation.Setup;
using BrabeZa.Client.Windows.X3.Activation.SignIn;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN;
using BrabeZa.Client.Windows.X3.VPN.Hints;
using BrabeZa.Client.Windows.X3.VPN.Notifications;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Wmi;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.Service;
using Google.Protobuf.WellKnownTypes;
using Enum = System.Enum;

namespace BrabeZa.Client.Windows.X3.Simulation
{
    /// <summary>
    /// A Caliburn.Micro Screen whose public void methods are bound as view actions. A Can-prefixed
    /// property with the same name, such as CanSimulate or CanSetSubscription, decides whether the
    /// matching action is enabled.
    /// </summary>
    public class SimulationViewModel : Screen
    {
        private readonly IApplicationCoreService _coreService;
        private readonly ISubscriptionService _subscriptionService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly ISettingsService _settingsService;
        private readonly IWmiService _wmi;
        private readonly IFeatureProvider _featureProvider;
        private readonly IAppServiceClientFactory _clientFactory;
        private readonly IJwtTokenParser _tokenParser;
        /// <summary>
        /// Held as the concrete ShellViewModel by casting the IShell passed in. Construction throws
        /// InvalidCastException if any other IShell implementation is supplied.
        /// </summary>
        private readonly ShellViewModel _shell;
        /// <summary>
        /// One flag shared by three separate toggles. EnableDisableAdapter records whether adapters
        /// were last disabled, while TogglePreConnectionHint and ToggleShortcuts flip it as their
        /// own on/off memory. Using one of these toggles changes which branch the next call of
        /// another takes.
        /// </summary>
        private bool _isDisabled;
        private bool _canSimulate;
        /// <summary>
        /// Null means no status is picked. SelectedStatus derives CanSimulate from whether this has
        /// a value.
        /// </summary>
        private ApplicationStatus? _selectedStatus;
        private string _brazeUserId;

        public IXvStateMachine StateMachine { get; set; }

        private List<Feature> _availableFeatures;
        /// <summary>
        /// Feature types dropped from AvailableFeatures on activation, so they are neither shown
        /// nor sent back by OverrideFeature.
        /// </summary>
        private readonly HashSet<Features> _featuresNotToOverride = new() { Features.Otp, Features.FirewallIpv6 };

        public SimulationViewModel(IApplicationCoreService coreService,
            ISubscriptionService subscriptionService,
            IShell shell,
            IAppWindowManager appWindowManager,
            ISettingsService settingsService,
            IWmiService wmi,
            IFeatureProvider featureProvider,
            IAppServiceClientFactory clientFactory,
            IJwtTokenParser tokenParser)
        {
            _coreService = coreService;
            _subscriptionService = subscriptionService;
            _appWindowManager = appWindowManager;
            _settingsService = settingsService;
            _wmi = wmi;
            _featureProvider = featureProvider;
            _clientFactory = clientFactory;
            _tokenParser = tokenParser;
            // StateMachine is copied once here. Replacing it later through the public setter
            // redirects Simulate, but not the no-internet methods, which read SM from the shell
            // resolved through IoC.
            _shell = (ShellViewModel)shell;
            StateMachine = shell.SM;
        }

        /// <summary>
        /// Nothing is awaited, so this runs to completion synchronously. Both app-service calls use
        /// the blocking generated overloads with no headers, no deadline and no cancellation, so
        /// activation waits on both round trips.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            var appClient = _clientFactory.GetClient();
            var response = appClient.GetAllFeatures(new Empty(), null, null, default);

            // Keeps every feature whose Type is not in _featuresNotToOverride. ToList produces a
            // new list, so the view edits that list rather than the response's collection.
            AvailableFeatures = response.Features.Where(x => !_featuresNotToOverride.Contains(x.Type)).ToList();

            var accessTokenResponse = appClient.GetApiAccessToken(new GetApiAccessTokenRequest(), null, null, default);
            var accessToken = accessTokenResponse?.Token;
            // A null response, null token or empty token all give an empty id. Otherwise the
            // parser is asked for the "kp_user" entry of the token payload, and whatever it
            // returns is displayed.
            BrazeUserId = !string.IsNullOrEmpty(accessToken) ? _tokenParser.ParsePayload(accessToken, "kp_user") : "";
        }

        public void ResetToActualStatus()
        {
            // The status the core service reports now goes through the same path as a simulated
            // one, replacing any earlier simulation with the real status.
            var status = _coreService.RefreshStatus();
            Simulate(status);
        }

        public void ResetToNotConnected()
        {
            Simulate(ApplicationStatus.NotConnected);
        }

        /// <summary>
        /// Built anew on every read from all ApplicationStatus values in the order Enum.GetValues
        /// returns them, which is by underlying value. Each binding refresh therefore gets a
        /// separate collection.
        /// </summary>
        public BindableCollection<ApplicationStatus> Statuses => new BindableCollection<ApplicationStatus>(Enum.GetValues(typeof(ApplicationStatus)).Cast<ApplicationStatus>());

        public void Simulate(ApplicationStatus status)
        {
            // Uses the StateMachine property rather than the shell, so a state machine assigned
            // after construction is the one that receives the status.
            StateMachine.ActivateStatusExternally(status);
        }

        public bool CanSimulate
        {
            get { return _canSimulate; }
            set
            {
                if (_canSimulate == value) return;
                _canSimulate = value;
                NotifyOfPropertyChange(() => CanSimulate);
            }
        }

        public ApplicationStatus? SelectedStatus
        {
            get { return _selectedStatus; }
            set
            {
                if (_selectedStatus == value) return;
                _selectedStatus = value;
                NotifyOfPropertyChange(() => SelectedStatus);
                // CanSimulate follows the selection: picking a status enables the Simulate action,
                // and clearing it to null disables it again. It is set after the SelectedStatus
                // notification, and its own setter notifies only when the value actually changes.
                CanSimulate = _selectedStatus.HasValue;
            }
        }

        public string BrazeUserId
        {
            get => _brazeUserId;
            set
            {
                // Unlike SelectedStatus and CanSimulate, this setter raises a notification on
                // every assignment, even when the value is the same.
                _brazeUserId = value;
                NotifyOfPropertyChange(nameof(BrazeUserId));
            }
        }

        public ShellViewModel Shell => _shell;

        public void OpenOptions()
        {
            _appWindowManager.ShowOptions(false);
        }

        public void QuitApp()
        {
            _shell.TryQuit();
        }

        public async void EnableLogging()
        {
            var loggingService = IoC.Get<ILoggingService>();
            // Requests the opposite of the current IsLoggingEnabled, so each call flips logging
            // from on to off or from off to on. As an async void method, the caller does not wait
            // for SetLogging to finish.
            await loggingService.SetLogging(!loggingService.IsLoggingEnabled, true);
        }

        public void AdHocAction()
        {
        }

        /// <summary>
        /// Null until OnActivateAsync has run. OverrideFeature sends this list whole, including any
        /// edits made in the view.
        /// </summary>
        public List<Feature> AvailableFeatures
        {
            get => _availableFeatures;
            set
            {
                _availableFeatures = value;
                NotifyOfPropertyChange(() => AvailableFeatures);
            }
        }

        public void ToggleSubscriptionExpiredNotification()
        {
            // The notification app's verb; WaitForExit blocks the UI thread until it ends.
            ExecuteOnNotificationApp("subscriptionexpired");
        }

        public void ToggleSubscriptionExpiringNotification()
        {
            // The notification app's verb; it reads the days left from the subscription itself.
            ExecuteOnNotificationApp("subscriptionexpiring");
        }

        public void ShowHintForSetupPrompt()
        {
            var setupViewModel = IoC.Get<SetupViewModel>();
            // Each ShowHintFor...Prompt method drives its view model's two flags through false and
            // then true. A setter that only notifies on change therefore still raises
            // notifications when the flags were already true. The setup, repair and upgrade
            // screens each get the same sequence.
            setupViewModel.IsPerformingInstallation = false;
            setupViewModel.IsStillInstallingHintVisible = false;
            setupViewModel.IsPerformingInstallation = true;
            setupViewModel.IsStillInstallingHintVisible = true;
        }

        public void ShowHintForRepairPrompt()
        {
            var repairViewModel = IoC.Get<RepairInstallationViewModel>();
            repairViewModel.IsPerformingInstallation = false;
            repairViewModel.IsStillInstallingHintVisible = false;
            repairViewModel.IsPerformingInstallation = true;
            repairViewModel.IsStillInstallingHintVisible = true;
        }

        public void ShowHintForCompletePrompt()
        {
            var upgradeViewModel = IoC.Get<UpgradingInstallationViewModel>();
            upgradeViewModel.IsPerformingInstallation = false;
            upgradeViewModel.IsStillInstallingHintVisible = false;
            upgradeViewModel.IsPerformingInstallation = true;
            upgradeViewModel.IsStillInstallingHintVisible = true;
        }

        public void ShowMessageForMigrationFailed()
        {
            var upgradeViewModel = IoC.Get<UpgradingInstallationViewModel>();
            upgradeViewModel.IsPerformingInstallation = false;
            upgradeViewModel.IsStillInstallingHintVisible = false;
            upgradeViewModel.IsPerformingInstallation = true;
            upgradeViewModel.IsStillInstallingHintVisible = true;
            // Applies the same false-then-true pass as ShowHintForCompletePrompt to the upgrade
            // view model, then requests its message.
            upgradeViewModel.ShowMessage();
            // Caliburn invokes actions on the UI thread, so this pause of one second keeps the
            // window from responding until it ends.
            Thread.Sleep(1000);
        }

        public void ShowMessageForCancelledSSTP()
        {
            var vpnViewModel = IoC.Get<VpnViewModel>();
            var preferencesService = IoC.Get<IPreferencesService>();
            // Changes the shared Preferences object in place, then hands that same instance back
            // to SetPreferences, so the protocol is applied before the VPN view model reacts.
            // ChangeCanceledProtocolToAuto therefore runs with SSTP as the current protocol; the
            // PPTP method does the same with PPTP.
            preferencesService.Preferences.Protocol = VpnProtocol.Sstp;
            preferencesService.SetPreferences(preferencesService.Preferences);
            vpnViewModel.ChangeCanceledProtocolToAuto();
        }

        public void ShowMessageForCancelledPPTP()
        {
            var vpnViewModel = IoC.Get<VpnViewModel>();
            var preferencesService = IoC.Get<IPreferencesService>();
            preferencesService.Preferences.Protocol = VpnProtocol.Pptp;
            preferencesService.SetPreferences(preferencesService.Preferences);
            vpnViewModel.ChangeCanceledProtocolToAuto();
        }

        public void ShowHintForNoInternetConnection_NotConnected()
        {
            var noInternetHint = IoC.Get<NoInternetHintViewModel>();

            // NotConnected is pushed through the state machine first, then the hint is given the
            // same status before the hints conductor activates it, so the hint and the app status
            // agree.
            IoC.Get<IShell>().SM.ActivateStatusExternally(ApplicationStatus.NotConnected);

            noInternetHint.CurrentStatus = ApplicationStatus.NotConnected;
            IoC.Get<ConnectionHintsViewModel>().ActivateItem(noInternetHint);
        }

        public void ShowHintForNoInternetConnection_Connecting()
        {
            // Flips the real network adapters: the first call disables them all, the next enables
            // them again, and so on, following _isDisabled. Execute then runs with the adapters in
            // their new state.
            EnableDisableAdapter(!_isDisabled);

            IoC.Get<ConnectionStateViewModel>().Execute();
        }

        public void ShowHintForNoInternetConnection_Reconnecting()
        {
            EnableDisableAdapter(!_isDisabled);

            var noInternetHint = IoC.Get<NoInternetHintViewModel>();

            // _isDisabled has just been updated, so true here means the adapters are now off: the
            // app goes to Reconnecting and the no-internet hint is shown. The else branch, reached
            // once adapters are back on, returns to NotConnected and deactivates the hint, with
            // true asking the conductor to close it.
            if (_isDisabled)
            {
                IoC.Get<IShell>().SM.ActivateStatusExternally(ApplicationStatus.Reconnecting);

                noInternetHint.CurrentStatus = ApplicationStatus.Reconnecting;
                IoC.Get<ConnectionHintsViewModel>().ActivateItem(noInternetHint);
            }
            else
            {
                IoC.Get<IShell>().SM.ActivateStatusExternally(ApplicationStatus.NotConnected);

                noInternetHint.CurrentStatus = ApplicationStatus.NotConnected;
                IoC.Get<ConnectionHintsViewModel>().DeactivateItem(noInternetHint, true);
            }
        }

        private void EnableDisableAdapter(bool shouldDisable)
        {
            // Receives whether adapters should end up disabled and passes the inverse, an enable
            // flag, to ToggleAllAdapters. For example, with _isDisabled false a caller passes
            // true, ToggleAllAdapters(false) turns the adapters off, and _isDisabled becomes true.
            // The flag is written after the WMI call, so it keeps its old value if that call
            // throws.
            _wmi.ToggleAllAdapters(!shouldDisable);
            _isDisabled = shouldDisable;
        }

        public void ShowHintForCaptivePortalConnection_NotConnected()
        {
            var captivePortalHint = IoC.Get<CaptivePortalHintViewModel>();

            captivePortalHint.CurrentStatus = ApplicationStatus.NotConnected;
            IoC.Get<ConnectionHintsViewModel>().ActivateItem(captivePortalHint);
        }

        public void ShowHintForCaptivePortalConnection_Connecting()
        {
            // Flips adapters as in the no-internet Connecting case and runs the connection state.
            // The hint then activated is the NoInternetHintViewModel instance, marked
            // NetworkError.
            EnableDisableAdapter(!_isDisabled);

            IoC.Get<ConnectionStateViewModel>().Execute();

            var captivePortalHint = IoC.Get<NoInternetHintViewModel>();

            captivePortalHint.CurrentStatus = ApplicationStatus.NetworkError;
            IoC.Get<ConnectionHintsViewModel>().ActivateItem(captivePortalHint);
        }

        public void ShowHintForSlowConnection_Connecting()
        {
            var connectionStateViewModel = IoC.Get<ConnectionStateViewModel>();
            // The connection state starts first, and the still-connecting hint is then activated
            // on top of it.
            connectionStateViewModel.Execute();

            IoC.Get<ConnectionHintsViewModel>().ActivateItem(IoC.Get<StillConnectingHintViewModel>());
        }

        public void ShowNewVersionAvailableNotification()
        {
            IoC.Get<NotificationsViewModel>().ActivateItem(IoC.Get<NewVersionAvailableViewModel>());
        }

        public void ShowUpgradeNowCTAWithFewDaysToExpireNotification()
        {
            var onFreeTrial = IoC.Get<FreeTrialExpiringViewModel>();
            // Uses fixed sample values: this free-trial promo shows 5 in units of days, while the
            // one-day method below shows the subscription promo with 1 in units of hours.
            onFreeTrial.ExpirationTime = 5;
            onFreeTrial.ExpirationTimeSlot = ExpirationTimeSlot.Days;
            IoC.Get<NotificationsViewModel>().ActivateItem(onFreeTrial);
        }

        public void ShowUpgradeNowCTAWithOneDayToExpireNotification()
        {
            var onSubscription = IoC.Get<SubscriptionExpiringViewModel>();
            onSubscription.ExpirationTime = 1;
            onSubscription.ExpirationTimeSlot = ExpirationTimeSlot.Hours;
            IoC.Get<NotificationsViewModel>().ActivateItem(onSubscription);
        }

        public void ShowBrowserExtensionNotification()
        {
            IoC.Get<NotificationsViewModel>().ActivateItem(IoC.Get<GetBrowserExtensionViewModel>());
        }

        public void ShowOptionSaveFailedMessagebox()
        {
            _appWindowManager.ShowOptions(false);
            IoC.Get<OptionsViewModel>().ShowSaveFailedMessage();
        }

        public void ShowSpeedTestSaveSuccessMessagebox()
        {
            _appWindowManager.ShowSpeedTest();
            IoC.Get<SpeedTestViewModel>().ShowSaveSuccessMessage("abc.txt");
        }

        public void ShowSpeedTestSaveFailedMessagebox()
        {
            _appWindowManager.ShowSpeedTest();
            IoC.Get<SpeedTestViewModel>().ShowSaveFailedMessage();
        }

        public void CrashTheUI()
        {
            // The exception is thrown on a new thread with no handler, outside the UI dispatcher.
            // CreateAnError, by contrast, throws on the thread that invoked the action.
            Thread t = new Thread(() => { throw new Exception("TestException"); });
            t.Start();
        }

        public void CreateAnError()
        {
            throw new Exception("TestException");
        }

        public void ResetDip()
        {
            _clientFactory.GetClient().ResetDipMock(new Empty(), null, null, default);
        }

        public void OverrideFeature()
        {
            // Sends the whole AvailableFeatures list in one request. Features filtered out on
            // activation are absent from it, so they are not overridden. The simulator window is
            // closed only after this call returns.
            _clientFactory.GetClient()
                .OverrideFeatures(new RefreshFeaturesRequest { Features = { AvailableFeatures } });
            IoC.Get<SimulatorViewModel>().TryClose();
        }

        public void ShowSetupDevicesPopup()
        {
            (IoC.Get<IVpnViewModel>() as VpnViewModel).ActivateItem(IoC.Get<IVpnViewModel>().SetupOtherDevicesBump);
        }

        public void ShowSetPasswordPopup()
        {
            (IoC.Get<IVpnViewModel>() as VpnViewModel).ActivateItem(IoC.Get<IVpnViewModel>().SetPasswordBump);
        }

        public void TogglePreConnectionHint()
        {
            // Uses _isDisabled as show/hide memory: while it is false the hint is shown and the
            // flag is set, and the next call hides the hint and clears the flag. The adapter and
            // shortcut toggles flip the same flag, so after one of them this call may hide the
            // hint first.
            var preConnectionHint = IoC.Get<IConnectionStateViewModel>().PreConnectionHint;
            if (_isDisabled) preConnectionHint.Hide();
            else preConnectionHint.Show();
            _isDisabled = !_isDisabled;
        }

        public void TogglePostConnectionHint()
        {
            ToggleConnectionHint(IoC.Get<PostConnectionHintViewModel>());
        }

        public void ToggleCaptivePortalHint()
        {
            ToggleConnectionHint(IoC.Get<CaptivePortalHintViewModel>());
        }

        public void ToggleNoInternetHint()
        {
            ToggleConnectionHint(IoC.Get<NoInternetHintViewModel>());
        }

        public void ToggleReconnectingHint()
        {
            ToggleConnectionHint(IoC.Get<ReconnectingHintViewModel>());
        }

        public void ToggleStillConnectingHint()
        {
            ToggleConnectionHint(IoC.Get<StillConnectingHintViewModel>());
        }

        private void ToggleConnectionHint(IScreen hint)
        {
            var connectionHintsVm = IoC.Get<ConnectionHintsViewModel>();
            // Pulses CancelAnimation on and straight back off before toggling, leaving it false
            // afterwards. Every Toggle...Hint method reaches ToggleItem through this path with
            // true as the second argument.
            connectionHintsVm.CancelAnimation = true;
            connectionHintsVm.CancelAnimation = false;
            connectionHintsVm.ToggleItem(hint, true);
        }

        public void ToggleStillInstallingHint()
        {
            var setupViewModel = IoC.Get<SetupViewModel>();
            // The setup and upgrade screens each flip from their own current
            // IsStillInstallingHintVisible, with IsPerformingInstallation set to match. If the two
            // start out different they stay out of step, so one shows while the other hides.
            var isStillInstallingHintVisible = !setupViewModel.IsStillInstallingHintVisible;
            setupViewModel.IsPerformingInstallation = isStillInstallingHintVisible;
            setupViewModel.IsStillInstallingHintVisible = isStillInstallingHintVisible;

            var upgradingViewModel = IoC.Get<UpgradingInstallationViewModel>();
            var isStillInstallingUpgradeHintVisible = !upgradingViewModel.IsStillInstallingHintVisible;
            upgradingViewModel.IsPerformingInstallation = isStillInstallingUpgradeHintVisible;
            upgradingViewModel.IsStillInstallingHintVisible = isStillInstallingUpgradeHintVisible;
        }

        public void ToggleStillActivatingHint()
        {
            var signInViewModel = IoC.Get<ISignInViewModel>();
            signInViewModel.IsSlowProgress = !signInViewModel.IsSlowProgress;
        }

        public void ToggleShortcuts()
        {
            // Marks the post-connection hint as already shown before swapping the state. Nothing
            // here ever clears the setting again.
            if (!IoC.Get<ISettingsService>().HasPostConnectionHintBeenShown)
            {
                IoC.Get<ISettingsService>().HasPostConnectionHintBeenShown = true;
            }

            // While _isDisabled is false the VPN view gets a Connected stub, and otherwise a
            // NotConnected one, both with Unknown as the reason. Flipping the flag afterwards
            // makes successive calls alternate between the two.
            if (!_isDisabled)
            {
                IoC.Get<VpnViewModel>().CurrentState =
                    new StateStub(ApplicationStatus.Connected, ServiceStateChangeReason.Unknown);
            }
            else
            {
                IoC.Get<VpnViewModel>().CurrentState =
                    new StateStub(ApplicationStatus.NotConnected, ServiceStateChangeReason.Unknown);
            }

            _isDisabled = !_isDisabled;
        }

        #region Promotional notification init functions

        /// <summary>
        /// The Days and Hours variants pass 10 and 18, while the Hour variants pass Undefined with
        /// a time of 1.
        /// </summary>
        public void ToggleFreeTrialExpiringDays()
        {
            ToggleExpiringPromo(IoC.Get<IFreeTrialExpiringViewModel>(), ExpirationTimeSlot.Days, 10);
        }

        public void ToggleFreeTrialExpiringHours()
        {
            ToggleExpiringPromo(IoC.Get<IFreeTrialExpiringViewModel>(), ExpirationTimeSlot.Hours, 18);
        }

        public void ToggleFreeTrialExpiringHour()
        {
            ToggleExpiringPromo(IoC.Get<IFreeTrialExpiringViewModel>(), ExpirationTimeSlot.Undefined, 1);
        }

        public void ToggleFreeTrialExpired()
        {
            TogglePromo(IoC.Get<IFreeTrialExpiredViewModel>());
        }

        public void ToggleSubscriptionExpiringDays()
        {
            ToggleExpiringPromo(IoC.Get<ISubscriptionExpiringViewModel>(), ExpirationTimeSlot.Days, 10);
        }

        public void ToggleSubscriptionExpiringHours()
        {
            ToggleExpiringPromo(IoC.Get<ISubscriptionExpiringViewModel>(), ExpirationTimeSlot.Hours, 18);
        }

        public void ToggleSubscriptionExpiringHour()
        {
            ToggleExpiringPromo(IoC.Get<ISubscriptionExpiringViewModel>(), ExpirationTimeSlot.Undefined, 1);
        }

        public void ToggleSubscriptionExpired()
        {
            TogglePromo(IoC.Get<ISubscriptionExpiredViewModel>());
        }

        public void ToggleExpiringPromo(IExpiringViewModel promo, ExpirationTimeSlot timeSlot, int time)
        {
            // Slot and time are written before the toggle, so a call that shows the promo already
            // has them in place. A call that hides the promo still overwrites both values.
            promo.ExpirationTimeSlot = timeSlot;
            promo.ExpirationTime = time;
            TogglePromo(promo);
        }

        public void ToggleNewVersionAvailable()
        {
            TogglePromo(IoC.Get<INewVersionAvailableViewModel>());
        }

        public void ToggleGetBrowserExtension()
        {
            TogglePromo(IoC.Get<IGetBrowserExtensionViewModel>());
        }

        public void TogglePromo(IScreen promo)
        {
            // Every toggle in this region ends here, on the notifications conductor's ToggleItem
            // with true as its second argument.
            IoC.Get<NotificationsViewModel>().ToggleItem(promo, true);
        }

        #endregion

        #region Subscription

        private bool _isAutoBill;
        public bool IsAutoBill
        {
            get => _isAutoBill;
            set => this.SetProperty(ref _isAutoBill, value);
        }

        private bool _isPaymentFailed;
        public bool IsPaymentFailed
        {
            get => _isPaymentFailed;
            set => this.SetProperty(ref _isPaymentFailed, value);
        }

        private bool _isInAppPurchase;
        public bool IsInAppPurchase
        {
            get => _isInAppPurchase;
            set => this.SetProperty(ref _isInAppPurchase, value);
        }

        /// <summary>
        /// True only while no subscription override is active. SetSubscription and
        /// ResetSubscription notify both Can properties, so the two buttons swap enablement.
        /// </summary>
        public bool CanSetSubscription => _subscriptionDisposable == null;

        /// <summary>
        /// The last subscription received before adjustment. ResetSubscription writes it back to
        /// the service.
        /// </summary>
        private SubscriptionData _originalSubscription;
        /// <summary>
        /// First holds the template of three overridden fields built by SetSubscription, and later
        /// the adjusted copy last written to the service. AdjustSubscription compares incoming
        /// values with it to skip its own writes.
        /// </summary>
        private SubscriptionData _adjustedSubscription;
        /// <summary>
        /// Non-null from SetSubscription until ResetSubscription. Whether it is set decides
        /// CanSetSubscription and CanResetSubscription.
        /// </summary>
        private IDisposable _subscriptionDisposable;

        public void SetSubscription()
        {
            // At this point only a template holding the three flags chosen in the view. Every
            // other field comes from the real subscription inside AdjustSubscription.
            _adjustedSubscription = new SubscriptionData
            {
                IsLastAutoBillFailure = IsPaymentFailed,
                AutoBill = IsAutoBill,
                IapType = IsInAppPurchase ? IapType.None : IapType.Unknown,
            };
            // Applies the override once to the current subscription before observing, so the
            // service holds adjusted data even if no change ever arrives.
            AdjustSubscription(_subscriptionService.Subscription);
            // From here on, each Subscription value the observation delivers is adjusted again.
            // That includes the value this class writes itself, which is why AdjustSubscription
            // first checks for it.
            _subscriptionDisposable = _subscriptionService.ObserveProperty(x => x.Subscription).Subscribe(AdjustSubscription);
            NotifyOfPropertyChange(nameof(CanSetSubscription));
            NotifyOfPropertyChange(nameof(CanResetSubscription));
        }

        private void AdjustSubscription(SubscriptionData subscription)
        {
            // Stops a feedback loop. When the observer hands back the value this method last
            // wrote, the method returns at once instead of adjusting it again. For example,
            // SetSubscription writes copy A, the observer delivers A, and since A equals
            // _adjustedSubscription nothing happens.
            if (subscription == _adjustedSubscription)
            {
                return;
            }
            // Any other value counts as new real data: it replaces the saved original, and a
            // CloneJson copy receives the three overridden fields, so the object that arrived is
            // not altered.
            _originalSubscription = subscription;
            var newSubscriptionData = _originalSubscription.CloneJson();
            newSubscriptionData.IsLastAutoBillFailure = _adjustedSubscription.IsLastAutoBillFailure;
            newSubscriptionData.AutoBill = _adjustedSubscription.AutoBill;
            // The same assignment that publishes the adjusted copy also stores it as
            // _adjustedSubscription, so the guard above recognises it when it comes back.
            newSubscriptionData.IapType = _adjustedSubscription.IapType;

            ((SubscriptionService)_subscriptionService).Subscription = _adjustedSubscription = newSubscriptionData;
        }

        public bool CanResetSubscription => _subscriptionDisposable != null;

        public void ResetSubscription()
        {
            // The observation is disposed before the original is written back. In the reverse
            // order, the observer would catch the restore and adjust it again. The ! relies on
            // SetSubscription having run first, which CanResetSubscription enforces for the bound
            // action.
            _subscriptionDisposable!.Dispose();
            _subscriptionDisposable = null;
            ((SubscriptionService)_subscriptionService).Subscription = _originalSubscription;
            NotifyOfPropertyChange(nameof(CanSetSubscription));
            NotifyOfPropertyChange(nameof(CanResetSubscription));
        }

        #endregion

        #region notification app

        public void Connected()
        {
            // Each method in this region passes a fixed lowercase verb to the notification
            // executable and returns only once that process has exited.
            ExecuteOnNotificationApp("connected");
        }

        public void Disconnected()
        {
            ExecuteOnNotificationApp("disconnected");
        }

        public void ConnectingWithNetworkLock()
        {
            ExecuteOnNotificationApp("connectingwithnetworklock");
        }

        public void ConnectingWithoutNetworkLock()
        {
            ExecuteOnNotificationApp("connectingwithoutnetworklock");
        }

        public void ReconnectingWithNetworkLock()
        {
            ExecuteOnNotificationApp("reconnectingwithnetworklock");
        }

        public void ReconnectingWithoutNetworkLock()
        {
            ExecuteOnNotificationApp("reconnectingwithoutnetworklock");
        }

        public void ConnectionLimitReached()
        {
            ExecuteOnNotificationApp("connectionlimitreached");
        }

        public void ConnectionErrorWithNetworkLock()
        {
            ExecuteOnNotificationApp("connectionerrorwithnetworklock");
        }

        public void ConnectionErrorWithoutNetworkLock()
        {
            ExecuteOnNotificationApp("connectionerrorwithoutnetworklock");
        }

        public void SubscriptionExpiring()
        {
            ExecuteOnNotificationApp("subscriptionexpiring");
        }

        public void SubscriptionExpired()
        {
            ExecuteOnNotificationApp("subscriptionexpired");
        }

        public void FreeTrialHasntConnectedYet()
        {
            ExecuteOnNotificationApp("freetrialhasntconnectedyet");
        }

        public void FreeTrialOneDayAfterStarted()
        {
            ExecuteOnNotificationApp("freetrialonedayafterstarted");
        }

        public void FreeTrialOneDayBeforeExpire()
        {
            ExecuteOnNotificationApp("freetrialonedaybeforeexpire");
        }

        public void FreeTrialExpiredJustNow()
        {
            ExecuteOnNotificationApp("freetrialexpiredjustnow");
        }

        public void FreeTrialTwoDaysAfterExpired()
        {
            ExecuteOnNotificationApp("freetrialtwodaysafterexpired");
        }

        public void FreeTrialSevenDaysAfterExpired()
        {
            ExecuteOnNotificationApp("freetrialsevendaysafterexpired");
        }

        public void FreeTrialFourteenDaysAfterExpired()
        {
            ExecuteOnNotificationApp("freetrialfourteendaysafterexpired");
        }

        public void OemNotActivatedPrivacy()
        {
            ExecuteOnNotificationApp("oemnotactivatedprivacy");
        }

        public void OemNotActivatedAccessContent()
        {
            ExecuteOnNotificationApp("oemnotactivatedaccesscontent");
        }

        public void OemUnsecureNetwork()
        {
            ExecuteOnNotificationApp("oemunsecurenetwork");
        }

        public void OemSecureNetwork()
        {
            ExecuteOnNotificationApp("oemsecurenetwork");
        }

        public void PasswordManager()
        {
            ExecuteOnNotificationApp("passwordmanager");
        }

        private void ExecuteOnNotificationApp(string param)
        {
            // Starts the executable by its bare file name with the verb as its only argument, so
            // it is located by the process-start search rules rather than a fixed path. The call
            // then waits for it to exit before returning.
            Process.Start(new ProcessStartInfo("BrabeZaNotificationService.exe", param))
                .WaitForExit();
        }

        #endregion
    }
}
