/*
 * Subclasses the two-days-after-expiry trial notice for the simulator. It forwards its four
 * dependencies to the base and then overwrites FreeTrialEmail with a fixed sample address.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    /// <summary>
    /// Simulator variant of the two-days-after-expiry trial notice that always uses a fixed email.
    /// </summary>
    public class FreeTrialTwoDaysAfterExpiredMessageStub : FreeTrialTwoDaysAfterExpiredMessage
    {
        /// <summary>
        /// Parameters go to the base unchanged; MEF fills the storage with the export named
        /// PreferencesSideStorage.
        /// </summary>
        public FreeTrialTwoDaysAfterExpiredMessageStub(IUserWebBrowser browser, ISettingsService settingsService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(browser, settingsService, languageService, sideStorage)
        {
        }

        /// <summary>
        /// The base step runs first, so the fixed address replaces any email the base step set.
        /// </summary>
        protected override void OnPreInit()
        {
            base.OnPreInit();
            FreeTrialEmail = "a@b.com";
        }
    }
}
