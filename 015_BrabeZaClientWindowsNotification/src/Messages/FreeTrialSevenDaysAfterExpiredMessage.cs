using System;
using System.ComponentModel.Composition;
using System.Web;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    /// <summary>
    /// Upgrade prompt for a free trial seven days past expiry, built on the subscription-status
    /// base, which also receives the settings service. OnInit runs the base first, then sets the
    /// localized title and text, the seven-day hero image and one upgrade button; it sets no logo
    /// of its own. The button opens the seven-day upgrade URL with the trial email captured in
    /// OnPreInit.
    /// </summary>
    public class FreeTrialSevenDaysAfterExpiredMessage : SubscriptionStatusUIMessageBase
    {
        private readonly IUserWebBrowser _browser;
        private readonly ISettingsService _settingsService;

        private string _freeTrialEmail;

        public string FreeTrialEmail
        {
            get => _freeTrialEmail;
            protected set => this.SetProperty(ref _freeTrialEmail, value);
        }

        public FreeTrialSevenDaysAfterExpiredMessage(
            IUserWebBrowser browser,
            ISettingsService settingsService,
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage)
            : base(languageService, sideStorage, settingsService)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        protected override void OnInit()
        {
            // The base step runs first, so the assignments below overwrite anything it sets rather
            // than the other way round.
            base.OnInit();

            Title = LanguageHelper.ReadKey("notification.free_trial_seven_days_after_expired.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.free_trial_seven_days_after_expired.text", GetLanguage());
            Image = NotificationImageConstants.HeroFreeTrialSevenDaysAfterExpired;
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#upgrade",
                Text = LanguageHelper.ReadKey("notification.free_trial_seven_days_after_expired_upgrade.button_label", GetLanguage()),
                Action = OpenUrl,
            });
        }

        private void OpenUrl()
        {
            // Uses the FreeTrialUpgradeSevenDaysAfterExpired template and fills its placeholder
            // with the encoded email. A template that is not a valid format string makes
            // string.Format throw when the button is clicked.
            _browser.OpenUrl(u => new Uri(string.Format(u.FreeTrialUpgradeSevenDaysAfterExpired.OriginalString, HttpUtility.UrlEncode(FreeTrialEmail))));
        }

        protected override void OnPreInit()
        {
            base.OnPreInit();

            FreeTrialEmail = _settingsService.Oem.FreeTrialEmail;
        }
    }
}
