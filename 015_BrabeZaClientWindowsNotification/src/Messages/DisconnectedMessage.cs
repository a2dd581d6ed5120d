/*
 * Connection-lost toast. After the base sets the short duration, OnInit reads the title from a
 * language key, formats the location name into the localized text and uses the default logo.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class DisconnectedMessage : ConnectionStatusUIMessageBase
    {
        public DisconnectedMessage(
            ILocationsService locationsService,
            IAppContext appContext,
            IClientUIService clientUIService,
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage)
            : base(clientUIService, languageService, sideStorage, locationsService, appContext)
        {
        }

        protected override void OnInit()
        {
            base.OnInit();

            Title = LanguageHelper.ReadKey("notification.disconnected.title", GetLanguage());
            // GetLocationName can return null, and string.Format then inserts an empty string for
            // that argument, so the text still renders.
            Description = string.Format(LanguageHelper.ReadKey("notification.disconnected.text", GetLanguage()), GetLocationName());
            Logo = NotificationImageConstants.DefaultBrabeZaLogo;
        }
    }
}
