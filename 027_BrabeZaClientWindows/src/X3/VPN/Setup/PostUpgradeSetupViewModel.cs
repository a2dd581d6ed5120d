/*
 * Runs a short sequence of setup screens after an upgrade and then closes itself. Each entry in
 * _screens pairs a child screen with a condition that is checked only when the sequence reaches
 * it. On activation the first screen whose condition holds is shown. Each time a child is
 * deactivated, the next later screen whose condition holds is shown. When no screen qualifies,
 * each entry in _actions whose condition holds is run and the conductor closes. The screen
 * conditions and the single action all depend on AlreadyActivated, which inspects the core
 * service's status history.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.Activation;

namespace BrabeZa.Client.Windows.X3.VPN.Setup {
    public class PostUpgradeSetupViewModel : Conductor<IScreen>, IPostUpgradeSetupViewModel {
        private static readonly ILog Log = LogManager.GetLogger<PostUpgradeSetupViewModel>();

        private readonly IPreferencesService _preferencesService;
        private readonly ILoggingService _loggingService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IApplicationCoreService _coreService;

        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Display order is array order. Conditions are re-read at each step, so a screen whose
        /// condition has turned false by then is skipped.
        /// </summary>
        private readonly (IScreen Screen, Func<bool> Condition)[] _screens;
        /// <summary>
        /// Run just before closing, each one only if its condition returns true at that moment.
        /// </summary>
        private readonly (Action Action, Func<bool>)[] _actions;
        private readonly ISyncContext _syncContext;

        public PostUpgradeSetupViewModel(
            IPreferencesService preferencesService,
            ILoggingService loggingService,
            ISettingsService settingsService,
            ISyncContext syncContext,
            IBuildConfigurationHelper buildConfigurationHelper,
            IApplicationCoreService coreService,
            IHelpImproveViewModel helpImprove,
            ISetLoggingViewModel setLogging) {
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
            _buildConfigurationHelper = buildConfigurationHelper ?? throw new ArgumentNullException(nameof(buildConfigurationHelper));
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _syncContext = syncContext ?? throw new ArgumentNullException(nameof(syncContext));
            var helpImproveVM = helpImprove ?? throw new ArgumentNullException(nameof(helpImprove));
            var setLoggingVM = setLogging ?? throw new ArgumentNullException(nameof(setLogging));

            _screens = new (IScreen, Func<bool>)[] {
                (helpImproveVM, ShowHelpImproveCondition),
                (setLoggingVM, ShowReportLoggingCondition)
            };

            _actions = new (Action, Func<bool>)[] {
                (SetLastLogonTime, AlreadyActivated)
            };
        }

        /// <summary>
        /// Advances the sequence whether or not close is set. Example: if only the logging screen
        /// qualifies, it is shown at index 1. When it deactivates, the scan from index 2 finds
        /// nothing, so the actions run and the conductor closes.
        /// </summary>
        public override async System.Threading.Tasks.Task DeactivateItemAsync(IScreen item, bool close, System.Threading.CancellationToken cancellationToken = default) {
            await base.DeactivateItemAsync(item, close, cancellationToken);

            // An item that is not in _screens gives -1, so the scan below starts at index 0.
            var index = Array.IndexOf(_screens.Select(x => x.Screen!).ToArray(), item);

            IScreen specificScreen = null;
            for (var i = index + 1; i < _screens.Length; i++)
            {
                if (_screens[i].Condition())
                {
                    specificScreen = _screens[i].Screen;
                    break;
                }
            }

            // To next screen
            if (specificScreen != null) {
                this.ActivateItem(specificScreen);
            } else {
                // Close this window
                ExecuteActions();
                this.TryClose();
            }
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken) {
            await base.OnActivateAsync(cancellationToken);

            // When no condition holds, FirstOrDefault yields the default tuple, whose Screen is
            // null, and that selects the close path.
            var specificScreen = _screens.FirstOrDefault(x => x.Condition()).Screen;
            if (specificScreen != null) {
                this.ActivateItem(specificScreen);
            } else {
                ExecuteActions();
                this.TryClose();
            }
        }

        private void ExecuteActions() {
            foreach (var (action, condition) in _actions) {
                if (condition()) {
                    action();
                }
            }
        }

        /// <summary>
        /// Stores the logon time only once; a value already stored is kept on later runs.
        /// </summary>
        private void SetLastLogonTime() {
            if (_settingsService.LastLogonTime == null) {
                _settingsService.LastLogonTime = _syncContext.Now;
            }
        }

        /// <summary>
        /// True when no recorded status equals Installing, so an empty history also counts as
        /// activated.
        /// </summary>
        private bool AlreadyActivated() {
            return _coreService.StatusHistory.All(x => x.Status != ApplicationStatus.Installing);
        }

        /// <summary>
        /// Shown only for an activated pre-release build where logging is off.
        /// </summary>
        private bool ShowReportLoggingCondition() {
            var show = AlreadyActivated()
                       && _buildConfigurationHelper.IsPreReleaseBuild
                       && !_loggingService.IsLoggingEnabled;
            Log.Debug($"Showing reporting logging screen: {show}");
            return show;
        }

        /// <summary>
        /// GetValueOrDefault treats an unset EnableSoldavel as false, so an unset preference also
        /// lets this screen show on an activated pre-release build.
        /// </summary>
        private bool ShowHelpImproveCondition() {
            var show = AlreadyActivated()
                       && _buildConfigurationHelper.IsPreReleaseBuild
                       && !_preferencesService.Preferences.EnableSoldavel.GetValueOrDefault();
            Log.Debug($"Showing help improve screen: {show}");
            return show;
        }
    }
}
