/*
 * Builds the notice sent one day before a free trial expires, with an upgrade button leading to a
 * web page. The subscription base supplies logo and duration. OnPreInit stores the OEM free-trial
 * email, OnInit adds texts, hero image and button, and the button's OpenUrl places the encoded
 * email into the apps-for-every-device upgrade address.
 */
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class FreeTrialOneDayBeforeExpireMessage : SubscriptionStatusUIMessageBase
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISettingsService _settingsService;

        public FreeTrialOneDayBeforeExpireMessage(IUserWebBrowser browser, ISettingsService settingsService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(languageService, sideStorage, settingsService)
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

            Title = LanguageHelper.ReadKey("notification.free_trial_one_day_before_expire.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.free_trial_one_day_before_expire.text", GetLanguage());
            // The image name is passed on exactly as written, space included.
            Image = "hero-free-trial-expires-in-24 hours.png";

            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#upgrade",
                Text = LanguageHelper.ReadKey("notification.free_trial_one_day_before_expire_upgrade.button_label", GetLanguage()),
                Action = OpenUrl
            });
        }

        private void OpenUrl()
        {
            // The chosen Uri's OriginalString is a format template whose {0} receives the
            // URL-encoded email, so reserved characters like '@' or '&' become percent-escapes
            // instead of breaking the query; a null email yields an empty slot.
            _browser.OpenUrl(u => new Uri(string.Format(u.FreeTrialUpgradeAppsForEveryDevice.OriginalString, System.Web.HttpUtility.UrlEncode(FreeTrialEmail))));
        }

        protected override void OnPreInit()
        {
            base.OnPreInit();
            // This runs before OnInit on every Init; the email used in the link is the one
            // captured here.
            FreeTrialEmail = _settingsService.Oem.FreeTrialEmail;
        }
    }
}
