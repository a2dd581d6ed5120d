/*
 * Subclasses the connection error notice for the simulator. It forwards every dependency, the core
 * service included, to the base and then forces TrafficGuard to false.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    /// <summary>
    /// Simulator variant of the connection error notice with network lock off, whatever the preference.
    /// </summary>
    public class ConnectionErrorMessageWithoutNetworkLockStub : ConnectionErrorMessage
    {
        /// <summary>
        /// Same parameters as ConnectionErrorMessage, in the same order; MEF fills the storage with
        /// the export named PreferencesSideStorage.
        /// </summary>
        public ConnectionErrorMessageWithoutNetworkLockStub(ILocationsService locationsService, IVpnService vpnService, IAppContext appContext, IPreferencesService preferencesService, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, IApplicationCoreService coreService) : base(locationsService, vpnService, appContext, preferencesService, clientUIService, languageService, sideStorage, coreService)
        {
        }

        /// <summary>
        /// Calls the base step before the assignment, so TrafficGuard ends up false even if the
        /// base step set it.
        /// </summary>
        protected override void OnPreInit()
        {
            base.OnPreInit();
            TrafficGuard = false;
        }
    }
}
