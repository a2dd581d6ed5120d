/*
 * View model for the advanced options page. The owner assigns a shared Preferences object, and the
 * toggles write straight into it once the options operations allow updates. Choosing a new
 * language does not change anything right away. It first shows a restart warning. If confirmed, it
 * disconnects the tunnel when needed, saves the language and publishes an options-save request. If
 * cancelled, the previous selection is restored. Visibility of some options depends on the build
 * configuration and on feature flags.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Utils;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.Options.Advanced
{
    [Export(typeof(IAdvancedOptionsViewModel))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The main mediator window needs to know about all captions and view models.")]
    public partial class AdvancedOptionsViewModel : Screen, IAdvancedOptionsViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<AdvancedOptionsViewModel>();

        private readonly IDialogService _dialogs;
        private readonly IApplicationCoreService _coreService;

        // Connected here means the tunnel is up or being brought up.
        private bool IsConnected() => _coreService.CurrentStatus == Engine.ApplicationStatus.Connected || _coreService.CurrentStatus == Engine.ApplicationStatus.Connecting || _coreService.CurrentStatus == Engine.ApplicationStatus.Reconnecting;

        private readonly IVpnService _vpnService;
        private readonly ILanguageService _languageService;
        private readonly IEventAggregator _events;
        private readonly IUserWebBrowser _browser;
        private readonly IOptionsOperations _optionsOperations;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IFeatureProvider _featureProvider;
        private readonly IPreferencesService _preferencesService;

        /// <summary>
        /// The shared preferences instance. The setters below change it in place and do not copy
        /// it.
        /// </summary>
        private Preferences _preferences;
        /// <summary>
        /// Backing field for the selected language. Only ConfirmLanguageChange writes it after
        /// construction.
        /// </summary>
        private LanguageViewModel _selectedLanguage;

        [ImportingConstructor]
        public AdvancedOptionsViewModel(IDialogService dialogs, IApplicationCoreService coreService, IVpnService vpnService, ILanguageService languageService, IEventAggregator events, IUserWebBrowser browser, IOptionsOperations optionsOperations, IBuildConfigurationHelper buildConfigurationHelper,
            IFeatureProvider featureProvider, IPreferencesService preferencesService)
        {
            _dialogs = dialogs;
            _coreService = coreService;
            _vpnService = vpnService;
            _languageService = languageService;
            _events = events;
            _browser = browser;
            _optionsOperations = optionsOperations;
            _buildConfigurationHelper = buildConfigurationHelper;
            _featureProvider = featureProvider;
            _preferencesService = preferencesService;

            // Registers this instance with the event aggregator. Published messages reach it only
            // through handler interfaces it implements.
            events.Subscribe(this);

            // Each entry's label joins the local name with the text of its localized name key. For
            // example, local name "Deutsch" with key text "German" gives "Deutsch (German)".
            Languages = _languageService.Languages.Select(l => new LanguageViewModel(l.Code, $"{l.LocalName} ({LanguageHelper.ReadKey(l.LocalizedNameKey)})")).ToList();
            // Single throws unless exactly one listed language has the current language's code, so
            // the current language must be in the service's list.
            _selectedLanguage = Languages.Single(l => l.Code == _languageService.CurrentLanguage.Code);
        }

        /// <summary>
        /// Hidden for both store build configurations and shown for every other build.
        /// </summary>
        public bool IsAllowLoggingVisible => !_buildConfigurationHelper.BuildConfig.IsOneOf(BuildConfiguration.StoreWindows, BuildConfiguration.StoreUWP);

        public bool IsConnectionErrorLogsCheckBoxVisible => _featureProvider.HasFeature(Features.SendConnectionErrorLogsFeature);

        public Preferences Preferences
        {
            get => _preferences;
            set
            {
                // Uses a reference comparison. An empty property name tells bindings that every
                // property changed, so all toggles re-read from the new object.
                if (_preferences != value)
                {
                    _preferences = value;
                    NotifyOfPropertyChange(string.Empty);
                }
            }
        }

        public LanguageViewModel SelectedLanguage
        {
            get => _selectedLanguage;
            // Does not assign the field. It starts the confirmation flow without awaiting it, and
            // that flow sets the selection itself.
            set => ConfirmLanguageChange(value).ToAsyncVoid();
        }

        public List<LanguageViewModel> Languages { get; }

        /// <summary>
        /// Holds the localization key of the last restart warning that GetConfirmation chose.
        /// </summary>
        public string MessageKey { get; set; }

        public bool ForceOptimizeNetwork
        {
            // Reads as false while no preferences are assigned.
            get => Preferences != null && Preferences.ForceOptimizeNetwork.Value;
            set
            {
                // When updates are not allowed, the preference is left unchanged and no change
                // notification is raised.
                if (!_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                Preferences.ForceOptimizeNetwork = value;
                NotifyOfPropertyChange(nameof(ForceOptimizeNetwork));
            }
        }

        public bool EnableSendConnectionErrors
        {
            // Comparing with true makes both missing preferences and a null value read as false.
            get => Preferences?.EnableSendConnectionErrors == true;
            set
            {
                if (!_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                Preferences.EnableSendConnectionErrors = value;
                // Also records the choice outside Preferences, as Send or DontSend under a fixed
                // custom-property key.
                _preferencesService.Custom.SaveCustomProperty("BrabeZa.Client.Windows.Managers.DialogService==RememberSendDiagnosticConnectionErrors", value ? UiAction.Send : UiAction.DontSend);
                NotifyOfPropertyChange(nameof(EnableSendConnectionErrors));
            }
        }

        /// <summary>
        /// Updates the selection first, waits for the dialog, then either commits the language and
        /// requests an options save, or rolls the selection back.
        /// </summary>
        public async Task ConfirmLanguageChange(LanguageViewModel lang)
        {
            // A null choice or the same code ends here without a dialog.
            if (lang == null || lang.Code == _selectedLanguage.Code)
            {
                return;
            }

            var originalLanguage = _selectedLanguage;
            _selectedLanguage = lang;
            // Raising the change now lets the combo box show the newly picked language while the
            // warning is open.
            NotifyOfPropertyChange(nameof(SelectedLanguage));

            // Lets the setter call return and the binding update finish before the modal dialog
            // opens.
            await Task.Yield();

            if (GetConfirmation())
            {
                // Connecting and Reconnecting count as connected too, so a tunnel that is still
                // coming up is also disconnected.
                if (IsConnected())
                {
                    _vpnService.Disconnect();
                }

                // Looks up the service's language object by code, persists it, then publishes the
                // save request on the UI thread.
                _languageService.SaveLanguage(_languageService.Get(_selectedLanguage.Code));
                _events.PublishOnUIThread(new OptionsSaveRequested());
            }
            else
            {
                // On cancel, the old language is restored and announced so the combo box snaps
                // back.
                _selectedLanguage = originalLanguage;
                NotifyOfPropertyChange(nameof(SelectedLanguage));
            }
        }

        private bool GetConfirmation()
        {
            // The warning text differs depending on whether the tunnel will also be dropped.
            MessageKey = IsConnected() ? "options.disconnect_and_restart_language_change.warning_text" : "options.restart_language_change.warning_text";
            var result = _dialogs.ShowGenericDialog(new GenericDialogParams { MessageText = LanguageHelper.ReadKey(MessageKey), IsOkDefault = true, IsCancelVisible = true, WindowHeight = 105, WindowTitleText = LanguageHelper.ReadKey("options.language_restart_brabeza.title") });

            // Only OK confirms. Any other result, including a dialog closed some other way, counts
            // as a refusal.
            return result.Item1 == MessageBoxResult.OK;
        }

        public void LearnMoreAboutNetworkOptimization()
        {
            // The selector picks which link to open from the URL set.
            _browser.OpenUrl(u => u.LearnMoreAboutNetworkOptimization);
        }
    }
}
