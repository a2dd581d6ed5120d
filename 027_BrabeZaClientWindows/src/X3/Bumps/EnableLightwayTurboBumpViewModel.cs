/*
 * Handles a prompt offering to turn on Lightway Turbo. Accepting passes new preferences with Turbo
 * on and the protocol set to automatic. The other button opens the protocol options tab instead.
 * Both paths end in Close, which sets ShowEnableLightwayTurboBump to false.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public class EnableLightwayTurboBumpViewModel : Screen, IEnableLightwayTurboBumpViewModel
    {
        private readonly IPreferencesService _preferencesService;
        private readonly ISettingsService _settingsService;
        private readonly IAppWindowManager _appWindowManager;

        public EnableLightwayTurboBumpViewModel(
            IPreferencesService preferencesService,
            ISettingsService settingsService,
            IAppWindowManager appWindowManager)
        {
            _preferencesService = preferencesService;
            _settingsService = settingsService;
            _appWindowManager = appWindowManager;
        }

        public void EnableLightwayTurbo()
        {
            // Builds a Preferences from the current ones, changes it, and hands it to
            // SetPreferences.
            var preferences = Preferences.CloneFrom(_preferencesService.Preferences);
            preferences.EnableLightwayTurbo = true;

            preferences.Protocol = VpnProtocol.Automatic;

            _preferencesService.SetPreferences(preferences);

            Close();
        }

        public void GoToProtocols()
        {
            _appWindowManager.ShowOptions((int)Options.OptionsTab.Protocol);
            Close();
        }

        public void Close()
        {
            _settingsService.ShowEnableLightwayTurboBump = false;
            ScreenExtensions.TryDeactivateAsync(this, true);
            // Both the deactivation with close and TryClose are called. The deactivation task is
            // not awaited.
            this.TryClose();
        }

        /// <summary>
        /// True only when the split tunneling mode is internet or disabled. Any other mode gives
        /// false.
        /// </summary>
        public bool CanShowEnableLightwayTurbo =>
            _preferencesService.Preferences.SplitTunneling.Mode.IsOneOf(
                SplitTunnelingSettings.internet, SplitTunnelingSettings.disabled);
    }
}
