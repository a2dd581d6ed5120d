/*
 * Builds the connected notification. After the connection-status base has initialised, it fills in
 * a localised title, a description with the location name inserted into the text's placeholder,
 * and the default logo. It adds no buttons, so the MessageActions list that Init clears stays
 * empty.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    /// <summary>
    /// Connected notice, naming the location.
    /// </summary>
    public class ConnectedMessage : ConnectionStatusUIMessageBase
    {
        private readonly IVpnService _vpnService;

        public ConnectedMessage(ILocationsService locationsService, IVpnService vpnService, IAppContext appContext, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(clientUIService, languageService, sideStorage, locationsService, appContext)
        {
            _vpnService = vpnService ?? throw new ArgumentNullException(nameof(vpnService));
        }

        protected override void OnInit()
        {
            base.OnInit();
            Title = LanguageHelper.ReadKey("notification.connected.title", GetLanguage());
            // string.Format puts GetLocationName() into {0} of the localised text; if a
            // translation lacks {0}, the extra argument is ignored and the name is dropped.
            Description = string.Format(LanguageHelper.ReadKey("notification.connected.text", GetLanguage()), GetLocationName());
            Logo = NotificationImageConstants.DefaultBrabeZaLogo;
        }
    }
}
