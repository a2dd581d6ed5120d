/*
 * Backs the connection-error screen by mirroring three preference values into bindable flags and
 * offering retry, cancel, automatic-protocol, location-change and support actions. Preference
 * snapshots arrive on the dispatcher scheduler and update the flags through setters that raise
 * change notifications only on real changes. TryAgain and Cancel may first show a diagnostics
 * dialog, which can start a one-time log upload and save the user's choice, and then they run a
 * transition on CurrentState. A picked location runs the "Connect" transition only while the
 * screen is active and the event asks to connect.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3.Errors
{
    public class ConnectionErrorViewModel : Screen, IConnectionErrorViewModel,
        IStateDriven, IStateDriven<ApplicationStatus, StatusParams>, IHandle<LocationPickedEvent>
    {
        private readonly IPreferencesService _preferencesService;
        private readonly IAppWindowManager _appWindowManager;
        private readonly IJsonRpcEngineService _engineService;
        private readonly IApplicationCoreService _coreService;
        private readonly IDialogService _dialogService;
        private readonly IFeatureProvider _featureProvider;
        /// <summary>
        /// Starts true and is cleared on the first send, so each instance subscribes for a log
        /// upload at most once, however many times the dialog is accepted.
        /// </summary>
        private bool _sendLogs = true;
        private bool _isNetworkLockEnabled;
        private bool _isAutoProtocolSelected;
        private bool _isSoldavelEnabled;

        #region Public properties

        /// <summary>
        /// Assigned from outside; the action methods and the IsNetworkLockEnabled getter
        /// dereference it, so it must be set before they are used.
        /// </summary>
        public IState<ApplicationStatus, StatusParams> CurrentState { get; set; }

        public bool IsNetworkLockEnabled
        {
            // While the status is ConnectionSetupError this reads false even if the preference is
            // on. The setter compares against the stored field, not this computed value.
            get => _isNetworkLockEnabled && !CurrentState.Status.Equals(ApplicationStatus.ConnectionSetupError);
            set
            {
                if (value == _isNetworkLockEnabled)
                {
                    return;
                }

                _isNetworkLockEnabled = value;
                NotifyOfPropertyChange(() => IsNetworkLockEnabled);
            }
        }

        public bool IsAutoProtocolSelected
        {
            get => _isAutoProtocolSelected;
            set
            {
                if (value == _isAutoProtocolSelected)
                {
                    return;
                }

                _isAutoProtocolSelected = value;
                NotifyOfPropertyChange(() => IsAutoProtocolSelected);
            }
        }

        public bool IsSoldavelEnabled
        {
            get => _isSoldavelEnabled;
            set
            {
                if (value == _isSoldavelEnabled)
                {
                    return;
                }

                _isSoldavelEnabled = value;
                NotifyOfPropertyChange(() => IsSoldavelEnabled);
            }
        }

        #endregion Public properties

        /// <summary>
        /// Leaves every service field null; only the other constructor supplies the dependencies
        /// that the actions use.
        /// </summary>
        public ConnectionErrorViewModel()
        {
        }

        public ConnectionErrorViewModel(IPreferencesService preferencesService, ISyncContext syncContext,
            IAppWindowManager appWindowManager, IJsonRpcEngineService engineService,
            IApplicationCoreService coreService, IDialogService dialogService, IFeatureProvider featureProvider,
            IEventAggregator events)
        {
            // Delivers LocationPickedEvent to HandleAsync, which connects to the picked location.
            events.Subscribe(this);
            _preferencesService = preferencesService;
            _appWindowManager = appWindowManager;
            _engineService = engineService;
            _coreService = coreService;
            _dialogService = dialogService;
            _featureProvider = featureProvider;

            // Null snapshots are dropped; each non-null one sets all three flags on the UI
            // scheduler.
            preferencesService.ObserveProperty(s => s.Preferences)
                .Where(x => x != null).ObserveOn(syncContext.DispatcherScheduler).Subscribe(p =>
                {
                    // Only a TrafficGuardLevel of exactly 1 counts as enabled; a missing level
                    // reads as 0, so it counts as disabled.
                    IsNetworkLockEnabled = p.TrafficGuardLevel.GetValueOrDefault() == 1;
                    IsAutoProtocolSelected = p.Protocol == VpnProtocol.Automatic;
                    IsSoldavelEnabled = p.EnableSoldavel.GetValueOrDefault(false);
                });
        }

        #region Public methods

        public void ContactSupport()
        {
            _appWindowManager.ShowHelp();
        }

        public void TryAutomaticProtocol()
        {
            // Changes the shared Preferences object in place and saves it before the Connect
            // transition runs.
            _preferencesService.Preferences.Protocol = VpnProtocol.Automatic;
            _preferencesService.SetPreferences(_preferencesService.Preferences);
            CurrentState.GetTransition("Connect").Execute();
        }

        public void SelectAnotherLocation()
        {
            // This only opens the picker; any reconnect happens later in HandleAsync when a
            // LocationPickedEvent arrives.
            _appWindowManager.ShowLocationPicker();
        }

        public void TryAgain()
        {
            ShowConnectionErrorDialog();
            // The dialog result is read synchronously inside ShowConnectionErrorDialog, so any
            // prompt finishes before the unnamed transition runs.
            CurrentState.GetTransition().Execute();
        }

        public void Cancel()
        {
            ShowConnectionErrorDialog();
            // Cancel shows the same diagnostics prompt as TryAgain before it takes the "Back"
            // transition.
            CurrentState.GetTransition("Back").Execute();
        }

        #endregion Public methods

        #region IHandle implementation

        public async System.Threading.Tasks.Task HandleAsync(LocationPickedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            // The event is ignored when the screen is inactive or MustConnect is false. The method
            // contains no await, so it finishes synchronously.
            if (IsActive && message.MustConnect)
            {
                CurrentState.GetTransition("Connect").Execute();
            }
        }

        #endregion IHandle implementation

        #region Private methods

        private void SendConnectionErrorLogs()
        {
            if (_sendLogs)
            {
                _sendLogs = false;
                // Emitted values are ignored. The sequence completes at the first NotReady status,
                // and only that completion calls SendLogs. An error ends the sequence without
                // sending.
                _coreService.ObserveProperty(x => x.CurrentNetworkStatus).TakeWhile(x =>
                    x != NetworkStatus.NotReady).Subscribe(_ => { }, _ => { }, () => _engineService.SendLogs());
            }
        }

        private void ShowConnectionErrorDialog()
        {
            // Both the preference and the feature flag must be on. Otherwise no dialog appears, no
            // logs are sent and nothing is saved.
            if (IsSoldavelEnabled && _featureProvider.HasFeature(Features.Soldavel))
            {
                var response = _dialogService.ShowGenericDialog(new GenericDialogParams
                {
                    WindowTitleText = LanguageHelper.ReadKey(
                        "error.connection_failed_enable_diagnostics.title"),
                    MessageText = LanguageHelper.ReadKey(
                        "error.connection_failed_enable_diagnostics.description"),

                    DontShowAgainText =
                        LanguageHelper.ReadKey("error.connection_failed_enable_diagnostics.remember_my_choice.text"),
                    DontShowAgainValue = false,
                    IsDontShowAgainVisible = true,
                    IsDontShowAgainSaveOnCancel = true,

                    CancelText = LanguageHelper.ReadKey("error.connection_failed.dont_send.button_label"),
                    IsCancelVisible = true,

                    OkText = LanguageHelper.ReadKey("error.connection_failed.send.button_label"),
                    IsOkDefault = true,

                    DialogId = "RememberSendDiagnosticConnectionErrors"
                });

                // Either OK or Yes counts as consent to send.
                if (response.Item1 == MessageBoxResult.OK || response.Item1 == MessageBoxResult.Yes)
                {
                    SendConnectionErrorLogs();
                }

                // Item2 carries the remember-my-choice checkbox. Only when it is checked is the
                // choice stored: true for OK or Yes, and false for any other result such as
                // Cancel, which IsDontShowAgainSaveOnCancel lets through.
                if (response.Item2 != null && (bool)response.Item2)
                {
                    _preferencesService.Preferences.EnableSendConnectionErrors =
                        response.Item1 == MessageBoxResult.OK || response.Item1 == MessageBoxResult.Yes;
                }

                // Runs after every dialog, whichever button was pressed, even when no preference
                // changed.
                _preferencesService.SetPreferences(_preferencesService.Preferences);
            }
        }

        #endregion Private methods
    }
}
