using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Managers
{
    public class LoggingService : NotifyPropertyChangedBase, ILoggingService
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<LoggingService>();

        private readonly IPreferencesService _preferencesService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        private readonly SemaphoreSlim _lockerIsInProgress = new SemaphoreSlim(1);
        private bool _isSetLoggingStateInProgress;
        private bool? _isLoggingEnabled;

        public LoggingService(
            IPreferencesService preferencesService,
            IBuildConfigurationHelper buildConfigurationHelper)
        {
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _buildConfigurationHelper = buildConfigurationHelper ?? throw new ArgumentNullException(nameof(buildConfigurationHelper));

            _preferencesService.ObserveProperty(x => x.Preferences)
                .Where(x => x != null)
                .Subscribe(async x => await SetLogging(x.EnableLogging, false));
        }

        // Use this property when you need to disable logging UI while we are switching logging state 
        public bool IsSetLoggingStateInProgress
        {
            get { return _isSetLoggingStateInProgress; }
            private set { this.SetProperty(ref _isSetLoggingStateInProgress, value); } // INPC event is required here, as UI is binded to this flag
        }

        // Really Is logging enabled ? Note - it doesn't mean that a corresponding value from Preferences is applied already
        public bool IsLoggingEnabled
        {
            get
            {
#if DEBUG
                // Don't write logs to hard drive in debug build on developers machine. But for CI machine we need logs to create app logs artifacts.
                // This condition may require some refactoring in future if we make CI machine to use different build configuration than Release
                return _isLoggingEnabled ?? _buildConfigurationHelper.BuildConfig.IsOneOf(BuildConfiguration.Debug, BuildConfiguration.Alpha);
#else
                return _isLoggingEnabled ?? true;
#endif
            }
            private set { this.SetProperty(ref _isLoggingEnabled, value); } // INPC event is required here, as UI is binded to this flag
        }

        public async Task<SetLoggingResult> SetLogging(bool isEnabled, bool saveToPreferences)
        {
            using (await _lockerIsInProgress.LockAsync())
            {
                if (IsSetLoggingStateInProgress || _isLoggingEnabled == isEnabled)
                    return SetLoggingResult.Success;

                try
                {
                    IsSetLoggingStateInProgress = true;

                    if (saveToPreferences)
                    {
                        var preferencesClone = (Preferences)_preferencesService.Preferences.CloneJson();

                        preferencesClone.EnableLogging = isEnabled;
                        _preferencesService.SetPreferences(preferencesClone);
                    }

                    ToggleAppLogging(isEnabled);
                }
                finally
                {
                    IsSetLoggingStateInProgress = false;
                }

                IsLoggingEnabled = isEnabled;

                return SetLoggingResult.Success;
            }
        }

        private void ToggleAppLogging(bool isEnabled)
        {
            var currentLevel = isEnabled ? Level.Debug : Level.Off;
            ((Hierarchy) log4net.LogManager.GetRepository()).Root.Level = currentLevel;
        }
    }
}
