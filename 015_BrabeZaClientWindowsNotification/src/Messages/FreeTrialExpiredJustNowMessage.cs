/*
 * Builds the notification for a free trial that has just expired, with an upgrade button that
 * opens a web page. OnPreInit copies the OEM free-trial email into FreeTrialEmail. OnInit runs
 * after the subscription base has set the logo, then adds the texts, hero image and button.
 * Clicking the button calls OpenUrl, which URL-encodes the email into the upgrade address
 * template.
 */
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class FreeTrialExpiredJustNowMessage : SubscriptionStatusUIMessageBase
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISettingsService _settingsService;

        public FreeTrialExpiredJustNowMessage(IUserWebBrowser browser, ISettingsService settingsService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(languageService, sideStorage, settingsService)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        private string _freeTrialEmail;

        public string FreeTrialEmail
        {
            get => _freeTrialEmail;
            protected set => this.SetProperty(ref _freeTrialEmail, value);
        }

        protected override void OnInit()
        {
            base.OnInit();

            Title = LanguageHelper.ReadKey("notification.free_trial_expired_just_now.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.free_trial_expired_just_now.text", GetLanguage());
            Image = "hero-free-trial-expired.png";

            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#upgrade",
                Text = LanguageHelper.ReadKey("notification.free_trial_expired_just_now_upgrade.button_label", GetLanguage()),
                Action = OpenUrl
            });
        }

        private void OpenUrl()
        {
            // The URL's OriginalString serves as a format template with the encoded email in {0}.
            // HttpUtility.UrlEncode turns '@' into %40 and '+' into %2b, so the email stays intact
            // as a query value; a null email encodes to null and leaves the slot empty.
            _browser.OpenUrl(u => new Uri(string.Format(u.FreeTrialUpgradeJustExpired.OriginalString, System.Web.HttpUtility.UrlEncode(FreeTrialEmail))));
        }

        protected override void OnPreInit()
        {
            base.OnPreInit();
            // This is refreshed on every Init, so the link uses the email read at the last Init,
            // not the one stored at click time.
            FreeTrialEmail = _settingsService.Oem.FreeTrialEmail;
        }
    }
}
