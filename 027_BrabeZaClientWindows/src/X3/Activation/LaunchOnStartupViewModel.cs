/*
 * Records the user's answer to the launch-on-startup prompt. Each action logs the choice, stores
 * it as the LaunchOnStartup preference, and then closes the screen. It follows the same
 * clone-modify-save pattern as the other activation prompts.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine.Services;
using System;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class LaunchOnStartupViewModel : Screen, ILaunchOnStartupViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<LaunchOnStartupViewModel>();
        private readonly IPreferencesService _preferencesService;

        public LaunchOnStartupViewModel(IPreferencesService preferencesService)
        {
            // Failing fast here keeps SetLaunchOnStartup from dereferencing a null service later.
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
        }

        public void AllowLaunchOnStartup()
        {
            Log.Debug("User enabled launch on startup");
            SetLaunchOnStartup(true);

            this.TryClose();
        }

        public void DontAllowLaunchOnStartup()
        {
            Log.Debug("User disabled launch on startup");
            SetLaunchOnStartup(false);

            this.TryClose();
        }

        private void SetLaunchOnStartup(bool value)
        {
            // Works on a clone of the stored preferences and saves the whole object back, so only
            // LaunchOnStartup differs from what was stored before.
            var prefs = Client.Engine.Preferences.CloneFrom(_preferencesService.Preferences);
            prefs.LaunchOnStartup = value;
            _preferencesService.SetPreferences(prefs);
        }
    }
}
