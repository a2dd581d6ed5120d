/*
 * Subclass of the just-expired free-trial notice that keeps its texts, image and upgrade button
 * but replaces the email that is URL-encoded into the upgrade link with a fixed literal.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    public class FreeTrialExpiredJustNowMessageStub : FreeTrialExpiredJustNowMessage
    {
        public FreeTrialExpiredJustNowMessageStub(IUserWebBrowser browser, ISettingsService settingsService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(browser, settingsService, languageService, sideStorage)
        {
        }

        protected override void OnPreInit()
        {
            base.OnPreInit();
            // This must follow base.OnPreInit, which loads the OEM email into FreeTrialEmail;
            // assigning it earlier would be overwritten.
            FreeTrialEmail = "a@b.com";
        }
    }
}
