/*
 * Backs the options window: it holds an editable copy of the user's preferences, shows it through
 * seven tab view models and writes it back on save. When the window activates, it clones the
 * stored preferences into Preferences. That same copy is handed to whichever tab is selected, so
 * every tab edits one shared object. SaveOptions persists the copy and saved shortcuts, and
 * applies the logging switch, before closing. Closing without saving discards pending edits
 * through OnClose. The window also closes itself when the app state becomes not activated or
 * subscription expired, and it refreshes the threat-manager flag when features change.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Client.Windows.Options.Account;
using BrabeZa.Client.Windows.Options.Advanced;
using BrabeZa.Client.Windows.Options.AdvancedProtection;
using BrabeZa.Client.Windows.Options.Browser;
using BrabeZa.Client.Windows.Options.General;
using BrabeZa.Client.Windows.Options.Protocol;
using BrabeZa.Client.Windows.Options.Shortcut;
using BrabeZa.Client.Windows.X3.Bumps;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Utils;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.Client.Windows.Options
{
    public class OptionsViewModel : DetectActiveWindowScreen, IOptionsViewModel, IHandle<OptionsSaveRequested>
    {
        private static readonly ILog Log = LogManager.GetLogger<OptionsViewModel>();

        private readonly IAppWindowManager _appWindowManager;
        private readonly IPreferencesService _prefs;
        private readonly IDialogService _dialogs;
        private readonly IShell _shell;
        private readonly ILoggingService _loggingService;
        private readonly IFeatureProvider _featureProvider;

        private int _selectedTabIndex;

        /// <summary>
        /// Working copy of the preferences; it is replaced by a fresh clone each time the window
        /// activates, so edits made here reach the service only through SaveOptions.
        /// </summary>
        private Preferences _preferences;

        public Preferences Preferences
        {
            get { return _preferences; }
            set
            {
                if (_preferences != value)
                {
                    _preferences = value;
                    // An empty property name tells bindings that every property may have changed,
                    // so the whole view rereads after a new copy is assigned.
                    NotifyOfPropertyChange(string.Empty);
                }
            }
        }

        /// <summary>
        /// Maps tab position to its screen: 0 General, 1 Account, 2 Advanced Protection, 3
        /// Protocol, 4 Shortcut, 5 Browser, 6 Advanced. SelectedTabIndex must be one of these keys.
        /// </summary>
        private Dictionary<int, IScreen> _subViewModels = new Dictionary<int, IScreen>();

        public OptionsViewModel(IAppWindowManager appWindowManager,
                                IPreferencesService prefs,
                                IDialogService dialogs,
                                IShell shell,
                                ILoggingService loggingService,
                                IAccountViewModel accountViewModel,
                                IAdvancedOptionsViewModel advancedOptions,
                                IProtocolOptionsViewModel protocolOptions,
                                IGeneralOptionsViewModel generalOptions,
                                IBrowserOptionsViewModel browserOptions,
                                IShortcutOptionsViewModel shortcutViewModel,
                                IAdvancedProtectionOptionsViewModel advancedProtectionOptions,
                                IAppContext appContext,
                                IWindowIdleDetector windowIdleDetector,
                                IFeatureProvider featureProvider,
                                ILightwayTurboRetentionBumpViewModel lwTurboRetentionViewModel,
                                IEventAggregator events)
            : base(windowIdleDetector)
        {
            // Delivers OptionsSaveRequested (published by the Advanced tab) to HandleAsync.
            events.Subscribe(this);
            _appWindowManager = appWindowManager;
            _shell = shell;
            _prefs = prefs;
            _dialogs = dialogs;
            _loggingService = loggingService;
            _featureProvider = featureProvider;
            // Keeps HasThreatManagerFeature in step with feature flags that change while the
            // window exists.
            _featureProvider.FeatureChanged += OnFeatureChanged;

            WindowTitle = "BrabeZa - " + LanguageHelper.ReadKey("options.window.title");

            GeneralOptions = generalOptions;
            ProtocolOptions = protocolOptions;
            AccountOptions = accountViewModel;
            BrowserOptions = browserOptions;
            AdvancedOptions = advancedOptions;
            AdvancedProtectionOptions = advancedProtectionOptions;
            LightwayTurboRetentionBump = lwTurboRetentionViewModel;
            // Lets the turbo retention prompt appear when the Protocol tab reports that the turbo
            // option was turned off.
            ProtocolOptions.OnLightwayTurboTurnedOff += OnLightwayTurboTurnedOff;
            ShortcutOptions = shortcutViewModel;

            _subViewModels.Add(0, (IScreen)GeneralOptions);
            _subViewModels.Add(1, (IScreen)AccountOptions);
            _subViewModels.Add(2, (IScreen)AdvancedProtectionOptions);
            _subViewModels.Add(3, (IScreen)ProtocolOptions);
            _subViewModels.Add(4, (IScreen)ShortcutOptions);
            _subViewModels.Add(5, (IScreen)BrowserOptions);
            _subViewModels.Add(6, (IScreen)AdvancedOptions);

            // The field already holds 0, so this assignment hits the setter's early return and
            // activates nothing; activation of the first tab happens in OnActivateAsync.
            SelectedTabIndex = 0;

            // Null states are filtered out, and only the two listed statuses close the window; any
            // other status leaves it open.
            appContext.ObserveProperty(x => x.CurrentState)
                      .Where(state => state != null
                                      && state.Status.IsOneOf(ApplicationStatus.NotActivated, ApplicationStatus.SubscriptionExpiredError))
                      .Subscribe(_ => this.TryClose());
        }

        public IAccountViewModel AccountOptions { get; }
        public IAdvancedOptionsViewModel AdvancedOptions { get; }
        public IAdvancedProtectionOptionsViewModel AdvancedProtectionOptions { get; }
        public ILightwayTurboRetentionBumpViewModel LightwayTurboRetentionBump { get; }
        public IProtocolOptionsViewModel ProtocolOptions { get; }
        public IGeneralOptionsViewModel GeneralOptions { get; }
        public IBrowserOptionsViewModel BrowserOptions { get; }
        public IShortcutOptionsViewModel ShortcutOptions { get; }
        public string WindowTitle { get; private set; }
        /// <summary>
        /// Computed on each read; OnActivateAsync and OnFeatureChanged raise its change
        /// notification, because nothing else would refresh the binding.
        /// </summary>
        public bool HasThreatManagerFeature => HasThreatManager();

        /// <summary>
        /// Writes preferences and shortcuts off the UI thread while the busy overlay shows BusyMsg.
        /// Any exception is caught here, so callers such as HandleAsync continue after a failed
        /// save.
        /// </summary>
        public async Task SaveOptions()
        {
            BusyMsg = LanguageHelper.ReadKey("options.saving_options.text");
            IsBusy = true;

            await Task.Run(async () =>
            {
                try
                {
                    _prefs.SetPreferences(Preferences);
                    ShortcutOptions.SaveChanges();
                    // The second argument is passed as false; the first turns logging on or off
                    // from the edited preferences.
                    await _loggingService.SetLogging(Preferences.EnableLogging, false);

                    IsBusy = false;
                    // The window closes only when all three save steps completed; on failure it
                    // stays open with the edits intact.
                    this.TryClose();
                }
                catch (System.Exception ex)
                {
                    Log.Error("Error saving preferences and shortcuts", ex);

                    IsBusy = false;
                    Execute.OnUIThread(() =>
                    {
                        // The dialog's Cancel button is labelled as contact support, so choosing
                        // it opens help instead of only dismissing the message.
                        if (ShowSaveFailedMessage() == MessageBoxResult.Cancel) _appWindowManager.ShowHelp();
                    });
                }
            });
        }

        /// <summary>
        /// Closing without saving leaves the stored preferences untouched; OnClose then discards
        /// tab-level edits.
        /// </summary>
        public void CancelOptions()
        {
            this.TryClose();
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    NotifyOfPropertyChange(() => IsBusy);
                }
            }
        }

        private string _busyMsg;

        public string BusyMsg
        {
            get { return _busyMsg; }
            set
            {
                if (_busyMsg != value)
                {
                    _busyMsg = value;
                    NotifyOfPropertyChange(() => BusyMsg);
                }
            }
        }

        /// <summary>
        /// Undoes edits held outside Preferences, such as split tunnelling and shortcut changes,
        /// and closes the retention prompt and any open dialog.
        /// </summary>
        public void OnClose(System.EventArgs args)
        {
            LightwayTurboRetentionBump.Close();
            GeneralOptions.SplitTunnelingSettingsViewModel.Cancel();
            ShortcutOptions.CancelChanges();
            _dialogs.CloseAnyOpenedDialog();
        }

        private void OnLightwayTurboTurnedOff(object sender, System.EventArgs e)
        {
            // Index 3 is the Protocol tab, so the prompt only shows while the user is looking at
            // the setting that changed.
            if (SelectedTabIndex == 3)
            {
                LightwayTurboRetentionBump.TryShow();
            }
        }

        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                // Reselecting the current tab does nothing, so the tab is not deactivated and
                // reactivated.
                if (_selectedTabIndex == value)
                {
                    return;
                }
                var lastSelectedTabIndex = _selectedTabIndex;
                this.SetProperty(ref _selectedTabIndex, value);
                // While the window is inactive, only the index changes; OnActivateAsync later
                // activates whichever tab is selected. Example: switching from 3 to 6 while active
                // deactivates Protocol, gives Advanced the shared Preferences if it edits
                // preferences, then activates it.
                if (IsActive)
                {
                    _subViewModels[lastSelectedTabIndex]?.Deactivate(false);
                    // Assigning before Activate means the tab sees the current working copy,
                    // including edits made on other tabs.
                    if (_subViewModels[_selectedTabIndex] is IPreferenceEditingViewModel)
                    {
                        ((IPreferenceEditingViewModel)_subViewModels[_selectedTabIndex]).Preferences = Preferences;
                    }

                    _subViewModels[_selectedTabIndex]?.Activate();
                }
            }
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Cloning keeps unsaved edits off the service's object, so cancelling needs no
            // rollback.
            Preferences = Preferences.CloneFrom(_prefs.Preferences);

            Log.Info(h => h("OnActivate: Displaying preferences: {0}", Preferences.ToJson()));

            for (var i = 0; i < _subViewModels.Count; i++)
            {
                _subViewModels[_selectedTabIndex]?.Deactivate(false);
            }

            // The selected tab gets the fresh copy before it activates, matching the order used
            // when switching tabs.
            if (_subViewModels[_selectedTabIndex] is IPreferenceEditingViewModel)
            {
                ((IPreferenceEditingViewModel)_subViewModels[_selectedTabIndex]).Preferences = Preferences;
            }
            _subViewModels[_selectedTabIndex]?.Activate();

            await base.OnActivateAsync(cancellationToken);

            // Raised after activation so the view reads the feature state as it is when the window
            // opens.
            NotifyOfPropertyChange(() => HasThreatManagerFeature);
        }

        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            for (var i = 0; i < _subViewModels.Count; i++)
            {
                _subViewModels[_selectedTabIndex]?.Deactivate(close);
            }

            await base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Handles the save request published by the Advanced tab: it awaits the save, then
        /// restarts the shell on the UI thread.
        /// </summary>
        public async System.Threading.Tasks.Task HandleAsync(OptionsSaveRequested message, System.Threading.CancellationToken cancellationToken)
        {
            await SaveOptions();

            Execute.OnUIThread(() =>
            {
                _shell.Restart();
            });
        }

        /// <summary>
        /// Shows the save-failure dialog with OK as the default button and returns the button
        /// chosen, taken from the first item of the dialog result.
        /// </summary>
        public MessageBoxResult ShowSaveFailedMessage()
        {
            var modalResult = _dialogs.ShowGenericDialog(new GenericDialogParams
                                                         {
                                                             WindowTitleText = LanguageHelper.ReadKey("options.save_failed.title"),
                                                             CaptionText = LanguageHelper.ReadKey("options.save_failed.caption"),
                                                             MessageText = LanguageHelper.ReadKey("options.save_failed.message"),
                                                             CancelText = LanguageHelper.ReadKey("options.save_failed.contact_support.button_label"),
                                                             IsCancelVisible = true,
                                                             WindowHeight = 105,
                                                             IsOkDefault = true
                                                         }).Item1;

            return modalResult;
        }

        /// <summary>
        /// True when any one of the four threat-manager feature flags is present, including the
        /// individual blocker flags alone.
        /// </summary>
        private bool HasThreatManager()
        {
            return _featureProvider.HasFeature(Features.ThreatManager)
                   || _featureProvider.HasFeature(Features.ThreatManagerAdBlocker)
                   || _featureProvider.HasFeature(Features.ThreatManagerMalwareBlocker)
                   || _featureProvider.HasFeature(Features.ThreatManagerTrackerBlocker);
        }

        /// <summary>
        /// Logs each changed flag with its type and state, then re-raises HasThreatManagerFeature
        /// once for the whole batch, even if no threat-manager flag changed.
        /// </summary>
        private void OnFeatureChanged(IEnumerable<Feature> features)
        {
            foreach (var feature in features)
            {
                Log.Info($"{nameof(OptionsViewModel)}.{nameof(OnFeatureChanged)} {feature.Type}: {feature.IsEnabled}");
            }

            NotifyOfPropertyChange(() => HasThreatManagerFeature);
        }
    }
}
