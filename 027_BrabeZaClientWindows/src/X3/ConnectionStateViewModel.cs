/*
 * Drives the connection panel of the main window. It mirrors the application's connection status
 * into bindable flags for the location rows, the cancel link, the lock icon and the hint texts,
 * and it turns user actions into calls on the location, VPN, dialog and window services. The
 * constructor wires reactive subscriptions to the context's location and state, the progress bar
 * percentage and the network status, so most properties are recomputed when something changes
 * rather than on demand. ActivateCurrentState, an override of the base class hook, refreshes the
 * lock icon and texts and then records the state for the next activation. Picked locations arrive
 * as LocationPickedEvent messages and either set the location or trigger a reconnect.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3 {
    public partial class ConnectionStateViewModel : StateSubViewModelBase, IHandle<LocationPickedEvent> {
        private static readonly ILog Log = LogManager.GetLogger<ConnectionStateViewModel>();

        /// <summary>
        /// State seen at the end of the last ActivateCurrentState. It is assigned after the UI
        /// refresh, so IsPreviousStateConnectionError inside that refresh reports the state before
        /// the current one.
        /// </summary>
        private Client.Windows.X3.SM.IState<ApplicationStatus, IScreen> _hackPreviousState;

        private bool _canSelectLocation;

        private bool _canOpenSpeedTest;
        private readonly IHintsManagerPropertySetter _hintsManagerPropertySetter;
        private readonly IPreferencesService _preferencesService;
        private readonly IApplicationCoreService _applicationCoreService;
        private readonly ILocationsService _locationsService;
        private readonly ProgressBarViewModel _progressBarViewModel;
        private readonly IHintsManager _hintsManager;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IDialogService _dialogService;
        private readonly IWindowManager _windowManager;
        private IVpnService _vpnService;
        /// <summary>
        /// Set by CancelConnection and cleared only when the status returns to Disconnected. While
        /// it is set, both rules that compute CancelLinkVisible keep the link hidden.
        /// </summary>
        private bool _cancelClicked;
        
        public ConnectionStateViewModel(IAppContext context, IApplicationCoreService applicationCoreService,
            IPreferencesService preferencesService, ILocationsService locationsService,
            ProgressBarViewModel progressBarViewModel, IHintsManager hintsManager,
            IAppWindowManager appWindowManager, IWindowManager windowManager,
            IDialogService dialogService, IVpnService vpnService, IHintsManagerPropertySetter hintsManagerPropertySetter) {
            _applicationCoreService = applicationCoreService;
            _locationsService = locationsService;
            _progressBarViewModel = progressBarViewModel;
            _windowManager = windowManager;
            _dialogService = dialogService;
            _vpnService = vpnService;
            _preferencesService = preferencesService;
            _hintsManager = hintsManager;
            _appWindowManager = appWindowManager;
            _hintsManagerPropertySetter = hintsManagerPropertySetter;
            // Both location rows start hidden until UpdateExplanatoryText or CancelConnection
            // decides otherwise.
            IsLocationVisible = false;
            IsDefaultLocationVisible = false;
            // Every progress change re-runs the 75 percent rule, so the main button and the cancel
            // link flip during Connecting as the bar crosses that mark.
            ProgressBar.ObserveProperty(x => x.ProgressPercentage).Subscribe(v =>
            {
                DisableButtonForConnectingFinalSteps();
            });

            // Context must be assigned before the HandlePropertyChange calls below, which read it.
            Context = context;
            Context.HandlePropertyChange(x => x.Location, l => UpdateExplanatoryText());
            Context.HandlePropertyChange(x => x.CurrentState, s => {
                // Mirrors the status into the bindable CurrentStatus, which CanDefaultButton
                // reads.
                CurrentStatus = s.Status;

                // FirstAsync waits for the first non-null Preferences value, runs
                // UpdateExplanatoryText once and completes, so a state change that arrives before
                // preferences load still gets its texts later.
                _preferencesService.ObserveProperty(x => x.Preferences)
                    .FirstAsync(x => x != null)
                    .Subscribe(prefs => UpdateExplanatoryText());
                DisableButtonForConnectingFinalSteps();
                // Entering Disconnected refreshes the smart location and clears the cancel flag,
                // so the next connection attempt can show the cancel link again.
                if (s.Status == ApplicationStatus.Disconnected)
                {
                    _locationsService.UpdateSmartLocation();
                }


                if (s.Status == ApplicationStatus.Disconnected) {
                    _cancelClicked = false;
                }
                UpdateNetworkStatusHintText();
                
            });

            // Network status changes only refresh the hint text; they leave location and button
            // state alone.
            _applicationCoreService.ObserveProperty(x => x.CurrentNetworkStatus).Subscribe(state =>
            {
                Log.Info("CurrentNetworkStatus is  : " + state);
                UpdateNetworkStatusHintText();
                
            });

            // The label is read once here and is not refreshed again in this class.
            CancelLinkContent = LanguageHelper.ReadKey("main_screen.cancel.button_label");
        }

        public IAppContext Context { get; }

        public string LocationTypeText
        {
            get { return _locationTypeText; }
            set { this.SetProperty(ref _locationTypeText, value);}
        }
        public bool CanSelectLocation
        {
            get { return _canSelectLocation; }
            set { this.SetProperty(ref _canSelectLocation, value); }
        }

        public bool IsLocationVisible
        {
            get { return _isLocationVisible; }
            set { this.SetProperty(ref _isLocationVisible, value); }
        }

        /// <summary>
        /// Hides all hints first, then toggles the location picker window.
        /// </summary>
        public void SelectLocation() {
            DisableHints();
            _appWindowManager.ToggleLocationPicker();
        }

        public bool IsDefaultLocationVisible
        {
            get { return _isDefaultLocationVisible; }
            set { this.SetProperty(ref _isDefaultLocationVisible, value); }
        }

        public bool IsNetworkLockOn
        {
            get { return _isNetworkLockOn; }
            set { this.SetProperty(ref _isNetworkLockOn, value); }
        }

        public string CancelLinkContent
        {
            get { return _cancelLinkContent; }
            set { this.SetProperty(ref _cancelLinkContent, value); }
        }

        public bool CancelLinkVisible
        {
            get { return _cancelLinkVisible; }
            set { this.SetProperty(ref _cancelLinkVisible, value); }
        }

        private string _locationTypeText;

        private bool _isLocationVisible;
        private bool _isDefaultLocationVisible;
        private bool _isNetworkLockOn;
        private string _cancelLinkContent;
        private bool _cancelLinkVisible;
        private ApplicationStatus _currentStatus;
        private bool _isConnectionStateEnabled;
        private string _networkLockText = string.Empty;
        private double _lockIconOpacity = 1.0;
        private string _lockIconResource = "lock-unlocked";
        private bool _shouldHideLoading;

        public ApplicationStatus CurrentStatus
        {
            get { return _currentStatus; }
            set { this.SetProperty(ref _currentStatus, value); }
        }

        /// <summary>
        /// Returns false only while Disconnecting; every other status, including the default value,
        /// returns true.
        /// </summary>
        public bool CanDefaultButton()
        {
            return CurrentStatus != ApplicationStatus.Disconnecting;
        }
        /// <summary>
        /// When Connected, switching to the default location means a reconnect. The user must
        /// therefore confirm the unsecured-traffic warning, and the connect then runs on a worker
        /// task. In any other status only the context location changes and no connection is
        /// started.
        /// </summary>
        public void SelectDefaultLocation() {
            if (CurrentState != null && CurrentState.Status == ApplicationStatus.Connected)
            {
                if (PromptForInternetIsUnsecure() == MessageBoxResult.OK)
                {
                    Task.Factory.StartNew(() =>
                    {
                        _vpnService.Connect(_locationsService.DefaultLocation, Context.RecommendedClustersOnly, true);
                        DisableHints();
                    });
                }
            }
            else
            {
                DisableHints();
                Context.Location = _locationsService.DefaultLocation;
                _locationsService.SetSmartLocation();
            }
        }

        private void DisableHints()
        {
            _hintsManagerPropertySetter.DisableAllHints();
            _hintsManager.MakeUnvisibleConnectingHints();
        }

        public void OpenSpeedTest()
        {
            _appWindowManager.ShowSpeedTest();
        }


        public bool CanOpenSpeedTest
        {
            get { return true; }
            set { this.SetProperty(ref _canOpenSpeedTest, value); }
        }

        public ProgressBarViewModel ProgressBar
        {
            get { return _progressBarViewModel; }
        }
        /// <summary>
        /// Notifies only on a real change, so repeated evaluations from the progress subscription
        /// raise no redundant events.
        /// </summary>
        public bool IsConnectionStateEnabled
        {
            get { return _isConnectionStateEnabled; }
            set {
                if (value == _isConnectionStateEnabled) return;
                _isConnectionStateEnabled = value;
                NotifyOfPropertyChange(() => IsConnectionStateEnabled);
            }
        }
        private bool IsPreviousStateConnectionError
        {
            get { return _hackPreviousState != null && _hackPreviousState.Status == ApplicationStatus.ConnectionError; }
        }
        
        public string StyleNameForButton
        {
            get { return "BigButtonStyle"; }
        }

        #region IHandle<LocationPickedEvent> Members

        /// <summary>
        /// Only the Disconnected and Connected statuses react; in any other status the pick is
        /// dropped. When Disconnected, the location is stored and, if MustConnect is set, the
        /// default transition starts the connection. When Connected, a different Id triggers the
        /// warning and a reconnect, while picking the current location again does nothing.
        /// </summary>
        public void Handle(LocationPickedEvent message)
        {
            if (CurrentState.Status == ApplicationStatus.Disconnected)
            {
                SetContextLocation(message);
                if (message.MustConnect)
                {
                    ExecuteDefaultTransition();
                }
            }
            else if (CurrentState.Status == ApplicationStatus.Connected)
            {
                
                var location = message.Location;

                if (location.Id != Context.Location.Id) {
                    if (PromptForInternetIsUnsecure() == MessageBoxResult.OK) {
                        var loc = GetLocationFromMessage(message);
                        // The location is resolved before the task starts, and the connect call
                        // itself runs off the calling thread.
                        Task.Factory.StartNew(() =>
                        {
                            _vpnService.Connect(loc, Context.RecommendedClustersOnly, true);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Shows the unsecured-traffic warning with a checkbox keyed by
        /// InternetTrafficUnsecureWarning. Callers proceed only on MessageBoxResult.OK.
        /// </summary>
        private MessageBoxResult PromptForInternetIsUnsecure()
        {
            return _dialogService.ShowDialogWithDontShowCheckbox<CustomDialogWithCheckboxViewModel>(
                _windowManager, "InternetTrafficUnsecureWarning",
                LanguageHelper.ReadKey("internetisunsecuredialog.message.text"),
                LanguageHelper.ReadKey("internetisunsecuredialog.message.title"),
                LanguageHelper.ReadKey("internetisunsecuredialog.ok.button_label"),
                LanguageHelper.ReadKey("internetisunsecuredialog.cancel.button_label"),
                LanguageHelper.ReadKey("internetisunsecuredialog.checkbox.message.text"),
                false);
        }

        /// <summary>
        /// The special Id DefaultLocation is swapped for the entry in AllLocations whose name
        /// matches DefaultLocation's name. SingleOrDefault yields null when none matches and throws
        /// when several do. RecommendedClustersOnly is copied from the message in both cases.
        /// </summary>
        private void SetContextLocation(LocationPickedEvent message)
        {
            Log.Debug(h => h("Handle: activating location {0}", message.Location.Name));
            // Find location for user selected. This is useful only for "smart location", to set the location to be the actual smart location
            if (message.Location.Id == "DefaultLocation") {
                Context.Location = _locationsService.AllLocations.SingleOrDefault(x => x.Name == _locationsService.DefaultLocation.Name);
            }
            else {
                Context.Location = message.Location;
            }

            Context.RecommendedClustersOnly = message.RecommendedClustersOnly;
        }

        /// <summary>
        /// Same resolution as SetContextLocation, but it returns the location instead of storing
        /// it. It still writes RecommendedClustersOnly into the context before either branch.
        /// </summary>
        private Location GetLocationFromMessage(LocationPickedEvent message)
        {
            Context.RecommendedClustersOnly = message.RecommendedClustersOnly;
            if (message.Location.Id != "DefaultLocation") {
                return message.Location;
            }

            return _locationsService.AllLocations.SingleOrDefault(x => x.Name == _locationsService.DefaultLocation.Name);
        }

        #endregion

        /// <summary>
        /// CanSelectLocation is true only in Disconnected or Connected. Disconnecting and
        /// Negotiating refresh the UI at once; other states defer the refresh until Preferences is
        /// non-null and then run the same three updates.
        /// </summary>
        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();

            // Resets the flag that CancelConnection sets, so a newly activated state shows loading
            // again.
            ShouldHideLoading = false;
            ApplicationStatus currentState = CurrentState.Status;
            CanSelectLocation = new[] { ApplicationStatus.Disconnected, ApplicationStatus.Connected }.
                Contains(currentState);

            var isModalState = new[] {ApplicationStatus.Disconnecting, ApplicationStatus.Negotiating}.Contains(currentState);
            
            if(isModalState)
            {
                UpdateUIWhenStateChanged();
            }
            else
            {
                _preferencesService.ObserveProperty(x => x.Preferences)
                    .FirstAsync(x => x != null)
                    .Subscribe(_ =>
                    {
                        UpdateExplanatoryText();
                        UpdateLockIcon();
                        UpdateLockIconOpacity();

                    });
            }

            // Must come last so that the updates above still see the earlier state as the previous
            // one.
            _hackPreviousState = CurrentState;

        }

        private void UpdateUIWhenStateChanged()
        {
            UpdateExplanatoryText();
            UpdateLockIcon();
            UpdateLockIconOpacity();
        }

        /// <summary>
        /// Dims the lock icon to 0.2 whenever NetworkLockText holds any text; otherwise it uses
        /// full opacity.
        /// </summary>
        private void UpdateLockIconOpacity() {
            if (CurrentState == null) return;
            if (!NetworkLockText.IsNullOrEmpty()) {
                LockIconOpacity = 0.2;
            }
            else {
                LockIconOpacity = 1.0;
            }
        }

        /// <summary>
        /// Locked only when the traffic guard level is 1 and the state is either Negotiating, or
        /// Connecting right after a ConnectionError. For example, level 1 with Connecting after
        /// Connected gives lock-unlocked, and level 0 always gives lock-unlocked.
        /// </summary>
        private void UpdateLockIcon()
        {
            if (_preferencesService.Preferences == null) return;

            ApplicationStatus state = CurrentState.Status;
            bool isTrafficGuardOn = _preferencesService.Preferences.TrafficGuardLevel == 1;

            if (state == ApplicationStatus.Negotiating && isTrafficGuardOn)
            {
                LockIconResource = "lock-locked";
            }
            else if (state == ApplicationStatus.Connecting && IsPreviousStateConnectionError && isTrafficGuardOn)
            {
                LockIconResource = "lock-locked";
            }
            else
            {
                LockIconResource = "lock-unlocked";
            }
        }
        /// <summary>
        /// Public entry that ignores the request while IsConnectionStateEnabled is false, for
        /// example during Connecting at 80 percent or while Disconnecting.
        /// </summary>
        public void DoExecuteDefaultTransition()
        {
            if (IsConnectionStateEnabled)
            ExecuteDefaultTransition();
        }



        /// <summary>
        /// Needs both a current state and loaded preferences; otherwise it returns without changing
        /// anything.
        /// </summary>
        private void UpdateExplanatoryText()
        {

            if (CurrentState == null || _preferencesService.Preferences == null) return;
            UpdateLocationTypeText();
            if (Context.CurrentState != null) {
                // The location row shows only in Disconnected or Connected, and only for a
                // non-null, non-empty location.
                IsLocationVisible = new[] {ApplicationStatus.Disconnected, ApplicationStatus.Connected}.
                    Contains(CurrentState.Status)
                                    && Context.Location != null && !Context.Location.IsEmpty;
                // The default-location link appears only next to a visible location that is not
                // already the default, and only when the service has a default.
                IsDefaultLocationVisible = IsLocationVisible &&
                                           Context.Location != null &&
                                           !Context.Location.IsEmpty
                                           && _locationsService.DefaultLocation != null &&
                                           !IsCurrentLocationDefault();
                Log.ErrorFormat("IsDefaultLocationVisible = {0}",IsDefaultLocationVisible);
                // This rule shows the cancel link for all of Connecting regardless of progress,
                // while DisableButtonForConnectingFinalSteps hides it from 75 percent; whichever
                // runs last decides the value.
                CancelLinkVisible =  !_cancelClicked &&
                                     new[] {ApplicationStatus.Connecting, ApplicationStatus.Negotiating}.
                                         Contains(CurrentState.Status);
            }

            // A traffic guard level of 1 counts as network lock on and selects the protected
            // wording for the reconnecting hint.
            IsNetworkLockOn = _preferencesService.Preferences.TrafficGuardLevel == 1;
            
            ReconnectingHintText = IsNetworkLockOn
                                       ? LanguageHelper.ReadKey("main_screen.hint_connection_dropped_protect.text")
                                       : LanguageHelper.ReadKey("main_screen.hint_connection_dropped.text");
        }

        public void ChangeLocation() {
        }
        /// <summary>
        /// At Connecting with progress 80, the button is disabled and the cancel link is hidden. At
        /// Connecting with progress 50, the button is enabled and the cancel link shows unless
        /// cancel was clicked. Disconnecting and NotLoggedIn always disable the button. With a null
        /// state, the null-conditional comparisons leave the button enabled and the link hidden.
        /// </summary>
        private void DisableButtonForConnectingFinalSteps()
        {
            IsConnectionStateEnabled = !(CurrentState?.Status == ApplicationStatus.Connecting &&
                                         ProgressBar.ProgressPercentage >= 75) &&
                                                         CurrentState?.Status != ApplicationStatus.Disconnecting && CurrentState?.Status != ApplicationStatus.NotLoggedIn;

            CancelLinkVisible = !_cancelClicked &&
                                ((CurrentState?.Status == ApplicationStatus.Connecting &&
                                  ProgressBar.ProgressPercentage < 75) || CurrentState?.Status == ApplicationStatus.Negotiating);
        }

        /// <summary>
        /// Equality is by Id; a null on either side gives false.
        /// </summary>
        private bool IsCurrentLocationDefault()
        {
            return Context.Location != null &&
                   _locationsService.DefaultLocation != null &&
                   Context.Location.Id == _locationsService.DefaultLocation.Id;
        }

        /// <summary>
        /// Yields empty text when there is no usable location or no default. Otherwise it picks the
        /// smart-location label when the location is the default, and the selected-location label
        /// when it is not.
        /// </summary>
        private void UpdateLocationTypeText() {
            if (Context.Location != null && !Context.Location.IsEmpty && _locationsService.DefaultLocation != null) {
                LocationTypeText = IsCurrentLocationDefault()
                                       ? LanguageHelper.ReadKey("main_screen.smart_location.text")
                                       : LanguageHelper.ReadKey("main_screen.selected_location.text");
            }
            else {
                LocationTypeText = string.Empty;
            }
        }

        public string NetworkLockText { 
            get { return _networkLockText; }
            set { this.SetProperty(ref _networkLockText, value); } 
        }
        public double LockIconOpacity {
            get { return _lockIconOpacity; }
            set { this.SetProperty(ref _lockIconOpacity, value); }
        }
        public string LockIconResource {
            get { return _lockIconResource; }
            set { this.SetProperty(ref _lockIconResource, value); }
        }
        public bool ShouldHideLoading {
            get { return _shouldHideLoading; }
            set { this.SetProperty(ref _shouldHideLoading, value); }
        }
        /// <summary>
        /// Only changes view state: it hides the cancel link, shows the location rows, zeroes the
        /// progress bar and hides loading. No VPN call is made here. Zeroing the progress fires the
        /// progress subscription, which keeps the link hidden because _cancelClicked is already
        /// true.
        /// </summary>
        public void CancelConnection()
        {
            _cancelClicked = true;
            CancelLinkVisible = false;
            IsDefaultLocationVisible =  !IsCurrentLocationDefault();
            ProgressBar.ProgressPercentage = 0;
            IsLocationVisible = true;
            ShouldHideLoading = true;
        }
        public void PreconnectionHintButton()
        {
            _hintsManagerPropertySetter.DisablePreConnectionHint();
        }

        public void PostconnectionHintButton()
        {
            _hintsManagerPropertySetter.DisablePostConnectionHint();
        }

        /// <summary>
        /// Hides the still-connecting hint directly on the hints manager, unlike the two buttons
        /// above, which go through the property setter.
        /// </summary>
        public void StillConnectingHintButton()
        {
            HintsManager.IsStillConnectingHintVisible = false;
        }

        public IHintsManager HintsManager
        {
            get { return _hintsManager; }
        }
        /// <summary>
        /// Pass-through to the timer held by the hints manager, so both objects share one instance.
        /// </summary>
        public CustomTimer StillConnectingTimer
        {
            get { return HintsManager.StillConnectingTimer; }
            set { HintsManager.StillConnectingTimer = value; }
        }

        /// <summary>
        /// The new modifier hides the base class member. The value lives in HintsManager, and this
        /// wrapper raises the change by name for bindings.
        /// </summary>
        public new bool IsReconnectingHintVisible
        {
            get { return HintsManager.IsReconnectingHintVisible; }
            set
            {
                HintsManager.IsReconnectingHintVisible = value;

                NotifyOfPropertyChange("IsReconnectingHintVisible");
            }
        }

        private string _ReconnectingHintText;
        /// <summary>
        /// Notifies on every set, even when the text is unchanged.
        /// </summary>
        public string ReconnectingHintText
        {
            get { return _ReconnectingHintText; }

            set {
                _ReconnectingHintText = value;
                NotifyOfPropertyChange(() => ReconnectingHintText);
            }
        }

        /// <summary>
        /// Stored in HintsManager; the wrapper raises the change notification so bindings on this
        /// view model update.
        /// </summary>
        public bool IsNoInternetConnectionHintVisible
        {
            get { return HintsManager.IsNoInternetConnectionHintVisible; }
            set
            {
                HintsManager.IsNoInternetConnectionHintVisible = value;
                NotifyOfPropertyChange("IsNoInternetConnectionHintVisible");
            }
        }

        private string _NoInternetConnectionHintText;
        public string NoInternetConnectionHintText
        {
            get { return _NoInternetConnectionHintText; }

            // Skips the notification when the value is unchanged.
            set {
                if(_NoInternetConnectionHintText == value) return;
                _NoInternetConnectionHintText = value;
                NotifyOfPropertyChange(() => NoInternetConnectionHintText);
            }
        }




    }
}
