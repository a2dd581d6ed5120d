/*
 * Lets the user pick the Lightway cipher in a dialog and writes the choice into a `Preferences`
 * object. It starts from a clone of the service's preferences, but an owning screen can replace
 * `Preferences` with its own instance. In that case `SaveSettings` writes into that shared object.
 * Each activation reloads the cipher from `Preferences`, so an unsaved choice from an earlier
 * opening is discarded. A cipher change is refused while the screen is active if the options
 * operations do not allow settings updates.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using Preferences = BrabeZa.Client.Engine.Preferences;

namespace BrabeZa.Client.Windows.Options.Protocol
{
    using Caliburn.Micro;
    using global::Common.Logging;
    using ILog = global::Common.Logging.ILog;
    using LogManager = global::Common.Logging.LogManager;
    using BrabeZa.Client.Engine.Services;
    using BrabeZa.Client.Windows.Framework;
    using BrabeZa.Client.Windows.Framework.Windows;
    using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
    using BrabeZa.Client.Windows.X3;
    using BrabeZa.Utils.Services;

    public class LightwayAdvancedSettingsViewModel : DetectActiveWindowScreen, ILightwayAdvancedSettingsViewModel
    {
        private readonly IWindowManager _windowManager;
        /// <summary>
        /// These fields, like the environment service parameter, are not used by any code in this
        /// class.
        /// </summary>
        private readonly SplitTunnelingAppsPickerViewModel _viewModel;
        private readonly IOptionsOperations _optionsOperations;
        private Preferences _preferences;

        private LightwayCipher _lightwayCipher;

        private static readonly ILog Log = LogManager.GetLogger<LightwayAdvancedSettingsViewModel>();

        public LightwayAdvancedSettingsViewModel(IPreferencesService preferences,
            IWindowManager windowManager,
            IOptionsOperations optionsOperations,
            IEnvironmentService environmentService,
            IWindowIdleDetector windowIdleDetector) : base(windowIdleDetector)
        {
            _optionsOperations = optionsOperations;
            _windowManager = windowManager;
            // Cloned, so edits here do not touch the service's own preferences object until it is
            // replaced through the setter.
            Preferences = Preferences.CloneFrom(preferences.Preferences);
            LoadCipher();
            WindowTitle = Languages.LanguageHelper.ReadKey("options.lightway_settings.title");
        }

        public Preferences Preferences
        {
            get => _preferences;
            // `SetProperty` stores the value and raises change notification for `Preferences`.
            set => this.SetProperty(ref _preferences, value, nameof(Preferences));
        }

        public string WindowTitle { get; private set; }

        /// <summary>
        /// Reset to false on every activation and set to true only by `CancelOptions`, so a caller
        /// can tell after the dialog closes whether it was cancelled.
        /// </summary>
        public bool IsOptionsWindowCancelled { get; set; }

        public LightwayCipher LightwayCipher
        {
            get => _lightwayCipher;
            set
            {
                Log.Debug($"Changing lightway cipher settings while active = {IsActive}");
                // The lock check applies only while the screen is active, so loads from the
                // constructor can set the value freely. When updates are refused, neither the
                // field nor the notification changes.
                if (IsActive && !_optionsOperations.CanUpdateSettings())
                {
                    return;
                }
                _lightwayCipher = value;
                NotifyOfPropertyChange();
            }
        }

        public void SaveSettings()
        {
            // The log reads the preference before the assignment below, so it records the old and
            // new cipher.
            Log.Info($"Changing lightway cipher to {LightwayCipher} from {_preferences.LightwayCipher}");
            // Only the cipher is copied back; nothing else in `Preferences` is changed by this
            // dialog.
            Preferences.LightwayCipher = LightwayCipher;
            this.TryClose();
        }

        public void CancelOptions()
        {
            IsOptionsWindowCancelled = true;
            // Without preferences the window is not closed, though the cancel flag is still set.
            if (Preferences == null)
            {
                return;
            }

            this.TryClose();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            IsOptionsWindowCancelled = false;
            // Runs before base activation, so the saved cipher replaces whatever was selected when
            // the dialog last closed.
            LoadCipher();
            await base.OnActivateAsync(cancellationToken);
        }

        private void LoadCipher()
        {
            if (Preferences != null)
            {
                // Auto is never shown as a choice: it is rewritten to aes in Preferences
                // itself, so the stored value changes even if the user cancels.
                if (Preferences.LightwayCipher == LightwayCipher.auto)
                {
                    Preferences.LightwayCipher = LightwayCipher.aes;
                }
                LightwayCipher = Preferences.LightwayCipher;
            }
        }
    }
}
