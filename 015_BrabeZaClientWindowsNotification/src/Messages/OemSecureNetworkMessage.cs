/*
 * Builds the secure-network notice with a hero image, logo and two buttons. One button opens the
 * client app; the other writes zero to OemSecureNetworkNotificationTimesLeft on the notification
 * settings service. The display duration is chosen once in the constructor: FiveSec on Samsung
 * devices and Default elsewhere.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class OemSecureNetworkMessage : UIMessage
    {
        private readonly IClientUIService _clientUIService;
        private readonly INotificationSettingsService _notificationSettingsService;

        public OemSecureNetworkMessage(IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService, INotificationSettingsService notificationSettingsService) : base(languageService, sideStorage)
        {
            _clientUIService = clientUIService ?? throw new ArgumentNullException(nameof(clientUIService));
            _notificationSettingsService = notificationSettingsService ?? throw new ArgumentNullException(nameof(notificationSettingsService));
            // settingsService is dereferenced without a null check, so a null argument surfaces as
            // NullReferenceException rather than ArgumentNullException.
            Duration = settingsService.Oem.Manufacturer == OemManufacturer.Samsung ? UIMessageDurationType.FiveSec : UIMessageDurationType.Default;
        }

        /// <summary>
        /// Logo is set here because UIMessage has no OnInit body that would supply one.
        /// </summary>
        protected override void OnInit()
        {
            Title = LanguageHelper.ReadKey("notification.secure_network.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.secure_network.text", GetLanguage());
            Image = "hero-secure-network.png";
            Logo = "brabeza.png";

            // This button is added first, so opening the app is listed before the do-not-show
            // button.
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#secureconnection",
                Text = LanguageHelper.ReadKey("notification.secure_network_open.button_label", GetLanguage()),
                Action = () => _clientUIService.OpenClientApp()
            });

            // The lambda assigns 0 only when clicked, regardless of the earlier count, so pressing
            // it again has the same effect.
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#donotshowagain",
                Text = LanguageHelper.ReadKey("notification.secure_network_dontshow.button_label", GetLanguage()),
                Action = () => _notificationSettingsService.OemSecureNetworkNotificationTimesLeft = 0
            });
        }
    }
}
