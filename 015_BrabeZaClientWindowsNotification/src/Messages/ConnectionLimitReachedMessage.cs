/*
 * Builds the connection-limit notification: a localised title, a plain description with no
 * location placeholder, the brabeza.png logo and one button that opens the client app.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class ConnectionLimitReachedMessage : ConnectionStatusUIMessageBase
    {
        private readonly IClientUIService _clientUIService;

        public ConnectionLimitReachedMessage(ILocationsService locationsService, IAppContext appContext, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(clientUIService, languageService, sideStorage, locationsService, appContext)
        {
            // A null service is rejected with ArgumentNullException; the button below binds its
            // method group to this field.
            _clientUIService = clientUIService ?? throw new ArgumentNullException(nameof(clientUIService));
        }

        protected override void OnInit()
        {
            base.OnInit();

            Title = LanguageHelper.ReadKey("notification.connection_limit_reached.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.connection_limit_reached.text", GetLanguage());
            Logo = "brabeza.png";

            // OpenClientApp is passed as a method group, so the delegate is bound to the service
            // instance held when Init runs; Arg becomes "ConnectionLimitReachedMessage#show_app".
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#show_app",
                Text = LanguageHelper.ReadKey("notification.connection_limit_reached_open.button_label", GetLanguage()),
                Action = _clientUIService.OpenClientApp
            });
        }
    }
}
