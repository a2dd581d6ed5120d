/*
 * Records the user's answer to the SOLDAVEL prompt. Each of the two public actions logs the
 * choice, writes it into the stored preferences through the preferences service, and then asks the
 * screen to close. The write always happens before the close.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine.Services;
using System;

namespace BrabeZa.Client.Windows.X3.Activation
{
    public class HelpImproveViewModel : Screen, IHelpImproveViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<HelpImproveViewModel>();
        private readonly IPreferencesService _preferencesService;

        public HelpImproveViewModel(IPreferencesService preferencesService)
        {
            // The null check runs at construction, so a missing service fails at once rather than
            // on the first button press.
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
        }

        public void AllowHelpImprove()
        {
            Log.Debug("User enabled SOLDAVEL");
            SetSOLDAVEL(true);

            this.TryClose();
        }

        public void DontAllowHelpImprove()
        {
            Log.Debug("User disabled SOLDAVEL");
            SetSOLDAVEL(false);

            this.TryClose();
        }

        /// <summary>
        /// Works on a clone of the current preferences and saves the whole copy, so only the SOLDAVEL
        /// flag differs from what was stored.
        /// </summary>
        private void SetSOLDAVEL(bool value)
        {
            // The cloned copy keeps every other preference, so saving it changes only the flag set
            // on the next line.
            var prefs = Client.Engine.Preferences.CloneFrom(_preferencesService.Preferences);
            prefs.EnableSoldavel = value;
            _preferencesService.SetPreferences(prefs);
        }
    }
}
