/*
 * Subclasses the secure network notice without overriding anything. The simulator thus gets an
 * instance of its own type that behaves exactly as the base.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Utils.Persistance;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    /// <summary>
    /// Simulator variant of the secure network notice; the notice itself needs no network data.
    /// </summary>
    public class OemSecureNetworkMessageStub : OemSecureNetworkMessage
    {
        /// <summary>
        /// Forwards all five dependencies, the notification settings service included, in the
        /// base's order; MEF fills the storage with the export named PreferencesSideStorage.
        /// </summary>
        public OemSecureNetworkMessageStub(IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService, INotificationSettingsService notificationSettingsService) : base(clientUIService, languageService, sideStorage, settingsService, notificationSettingsService)
        {
        }
    }
}
