/*
 * Password-manager promotion toast with a localized title and text, a hero image, the default logo
 * and two buttons. The display duration is fixed at construction from the OEM manufacturer, and
 * the buttons are added in OnInit.
 */
using System;
using System.ComponentModel.Composition;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.PasswordManager;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class PasswordManagerMessage : UIMessage
    {
        private readonly IPwmToastManager _pwmToastManager;

        public PasswordManagerMessage(
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ISettingsService settingsService,
            IPwmToastManager pwmToastManager)
            : base(languageService, sideStorage)
        {
            _pwmToastManager = pwmToastManager ?? throw new ArgumentNullException(nameof(pwmToastManager));

            // HP installations get the infinite duration and all others get long. settingsService
            // is used directly here, so a null service throws at this line.
            Duration = (settingsService.Oem.Manufacturer == OemManufacturer.Hp) ? UIMessageDurationType.Infinite : UIMessageDurationType.Long;
        }

        protected override void OnInit()
        {
            Title = LanguageHelper.ReadKey("notification.password_manager.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.password_manager.text", GetLanguage());
            Image = NotificationImageConstants.HeroPasswordManager;
            Logo = NotificationImageConstants.DefaultBrabeZaLogo;
            // The setup button asks the password-manager toast manager for the password manager
            // via GetPasswordManager.
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#setup",
                Text = LanguageHelper.ReadKey("notification.password_manager.set_up.button_label", GetLanguage()),
                Action = () => _pwmToastManager.GetPasswordManager(),
            });
            // The later button's handler is empty, so it runs no code of its own.
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#later",
                Text = LanguageHelper.ReadKey("notification.password_manager.later.button_label", GetLanguage()),
                Action = () => { },
            });
        }
    }
}
