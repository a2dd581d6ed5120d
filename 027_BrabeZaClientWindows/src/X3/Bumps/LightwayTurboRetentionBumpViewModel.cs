/*
 * Handles a prompt asking whether to keep Lightway Turbo on, shown when a caller runs TryShow.
 * Either button sets the Turbo flag on the current preferences and closes the screen. Keeping it
 * on also raises OnKeepItOn.
 */
using System;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public class LightwayTurboRetentionBumpViewModel : Screen, ILightwayTurboRetentionBumpViewModel
    {
        private readonly IPreferencesService _preferencesService;

        public LightwayTurboRetentionBumpViewModel(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
        }

        public void DisableLightwayTurbo()
        {
            // Edits the current preferences object in place. SetPreferences is not called here.
            _preferencesService.Preferences.EnableLightwayTurbo = false;
            Close();
        }

        public void KeepItOn()
        {
            _preferencesService.Preferences.EnableLightwayTurbo = true;
            // Raised before closing, so handlers run while the screen is still active.
            OnKeepItOn?.Invoke(this, EventArgs.Empty);
            Close();
        }

        public event EventHandler OnKeepItOn;

        public void Close()
        {
            ScreenExtensions.TryDeactivateAsync(this, true);
            this.TryClose();
        }

        public void TryShow()
        {
            ScreenExtensions.TryActivateAsync(this);
        }
    }
}
