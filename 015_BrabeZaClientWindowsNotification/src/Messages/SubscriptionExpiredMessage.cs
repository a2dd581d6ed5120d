/*
 * Builds the subscription-expired notice. The subscription base sets logo and duration, OnInit
 * adds texts, a hero image and a buy-now button, and the button's OpenUrl asks the browser to open
 * the renewal address chosen from its URL set.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class SubscriptionExpiredMessage : SubscriptionStatusUIMessageBase
    {
        private readonly IUserWebBrowser _browser;

        public SubscriptionExpiredMessage(IUserWebBrowser browser, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(languageService, sideStorage, settingsService)
        {
            _browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        protected override void OnInit()
        {
            base.OnInit();

            Title = LanguageHelper.ReadKey("notification.error_subscription_expired.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.error_subscription_expired.text", GetLanguage());
            Image = "hero-subscription-expired.png";

            // Arg reads "SubscriptionExpiredMessage#upgrade", and the action is a method group
            // bound to this instance.
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#upgrade",
                Text = LanguageHelper.ReadKey("notification.error_subscription_expired_buy_now.button_label", GetLanguage()),
                Action = OpenUrl
            });
        }

        private void OpenUrl()
        {
            // Unlike the free-trial messages, the URL is passed through unchanged, with no email
            // or other value formatted into it.
            _browser.OpenUrl(u => u.RenewSubscriptionFromSubscriptionExpiredNotification);
        }
    }
}
