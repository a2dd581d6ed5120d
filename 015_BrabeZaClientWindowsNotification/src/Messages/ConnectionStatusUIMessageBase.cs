/*
 * Shared base for connection-status messages. It sets the duration to short in OnInit and gives
 * subclasses GetLocationName, which prefers the app context's current location name and falls back
 * to the location selected in the locations service.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public abstract class ConnectionStatusUIMessageBase : UIMessage
    {
        private readonly IClientUIService _clientUIService;
        private readonly ILocationsService _locationsService;
        private readonly IAppContext _appContext;

        public ConnectionStatusUIMessageBase(
            IClientUIService clientUIService,
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ILocationsService locationsService,
            IAppContext appContext)
            : base(languageService, sideStorage)
        {
            _clientUIService = clientUIService;
            _locationsService = locationsService;
            _appContext = appContext;
        }

        protected override void OnInit()
        {
            Duration = UIMessageDurationType.Short;
        }

        /// <summary>
        /// Returns the context location's localized name if it is not null or empty. Otherwise it
        /// asks the locations service for its selected location, first calling
        /// UpdateRecentLocations(false) when none is selected. It returns null if there is still no
        /// selection.
        /// </summary>
        protected string GetLocationName()
        {
            var localizedName = _appContext.Location.LocalizedName;

            if (string.IsNullOrEmpty(localizedName))
            {
                if (_locationsService.SelectedLocation == null)
                {
                    _locationsService.UpdateRecentLocations(false);
                }

                localizedName = _locationsService.SelectedLocation?.LocalizedName;
            }

            return localizedName;
        }
    }
}
