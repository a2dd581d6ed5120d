/*
 * Builds the unsecure-network notice, which names the network in its description and offers one
 * button that opens the client app for that network. NetworkName has to be set before Init, since
 * OnInit formats it into the text.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class OemUnsecureNetworkMessage : UIMessage
    {
        private readonly IClientUIService _clientUIService;

        public OemUnsecureNetworkMessage(IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(languageService, sideStorage)
        {
            _clientUIService = clientUIService ?? throw new ArgumentNullException(nameof(clientUIService));
            Duration = settingsService.Oem.Manufacturer == OemManufacturer.Samsung ? UIMessageDurationType.FiveSec : UIMessageDurationType.Default;
        }

        /// <summary>
        /// This is a plain auto-property with no change notification, and a null value formats as
        /// empty text in the description.
        /// </summary>
        public string NetworkName { get; set; }

        protected override void OnInit()
        {
            Title = LanguageHelper.ReadKey("notification.unsecure_network.title", GetLanguage());
            Description = string.Format(LanguageHelper.ReadKey("notification.unsecure_network.text", GetLanguage()), NetworkName);

            Image = "hero-unsecure-network.png";
            Logo = "brabeza.png";

            // The lambda reads NetworkName when clicked, so the app receives the current value,
            // which can differ from the name in the description if the property changes after
            // Init.
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#open",
                Text = LanguageHelper.ReadKey("notification.unsecure_network_open.button_label", GetLanguage()),
                Action = () => _clientUIService.OpenClientAppUnsecureNetwork(NetworkName)
            });
        }
    }
}
