/*
 * Same as the base OEM not-activated message except that pre-init sets the remaining-notification
 * counter to two; all injected services go straight to the base constructor.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.MessageStubs
{
    public class OemNotActivatedAfterOneDayMessageStub : OemNotActivatedMessage
    {
        /// <summary>
        /// MEF fills the side storage argument through the contract name PreferencesSideStorage.
        /// </summary>
        public OemNotActivatedAfterOneDayMessageStub(INotificationSettingsService notificationSettingsService, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(notificationSettingsService, clientUIService, languageService, sideStorage, settingsService)
        {
        }

        protected override void OnPreInit()
        {
            // The base pre-init runs before the counter is set, so the value two is the one left
            // in place.
            base.OnPreInit();
            OemNotActivatedNotificationTimesLeft = 2;
        }
    }
}
