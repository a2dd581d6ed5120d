/*
 * Subclasses the connecting notice for the simulator. It forwards every dependency to the base
 * and, after the base pre-init step, forces TrafficGuard to false.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    /// <summary>
    /// Simulator variant of the connecting notice with network lock off, whatever the preference.
    /// </summary>
    public class ConnectingMessageWithoutNetworkLockStub : ConnectingMessage
    {
        /// <summary>
        /// Same parameters as ConnectingMessage, passed on unchanged; MEF fills the storage with
        /// the export named PreferencesSideStorage.
        /// </summary>
        public ConnectingMessageWithoutNetworkLockStub(ILocationsService locationsService, IVpnService vpnService, IAppContext appContext, IPreferencesService preferencesService, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(locationsService, vpnService, appContext, preferencesService, clientUIService, languageService, sideStorage)
        {
        }

        /// <summary>
        /// The base step runs first, so the assignment below comes last and replaces any
        /// TrafficGuard value it set.
        /// </summary>
        protected override void OnPreInit()
        {
            base.OnPreInit();
            TrafficGuard = false;
        }
    }
}
