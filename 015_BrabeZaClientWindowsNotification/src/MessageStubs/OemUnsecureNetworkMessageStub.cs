/*
 * Subclasses the unsecure network notice for the simulator. It forwards four dependencies, with no
 * notification settings service, and then sets a fixed sample network name.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Utils.Persistance;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    /// <summary>
    /// Simulator variant of the unsecure network notice, for a fixed network name.
    /// </summary>
    public class OemUnsecureNetworkMessageStub : OemUnsecureNetworkMessage
    {
        /// <summary>
        /// Parameters go to the base unchanged; MEF fills the storage with the export named
        /// PreferencesSideStorage.
        /// </summary>
        public OemUnsecureNetworkMessageStub(IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(clientUIService, languageService, sideStorage, settingsService)
        {
        }

        /// <summary>
        /// The base step runs first, so the fixed name replaces any NetworkName the base step set.
        /// </summary>
        protected override void OnPreInit()
        {
            base.OnPreInit();
            NetworkName = "Free Airport WiFi";
        }
    }
}
