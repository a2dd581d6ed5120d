/*
 * Shared base for subscription notices. The constructor sets the duration from the OEM
 * manufacturer, ThreeSec for Samsung and Default otherwise, and OnInit supplies the common logo,
 * so subclasses call base.OnInit first and then set their own texts.
 */
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Persistance;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public abstract class SubscriptionStatusUIMessageBase : UIMessage
    {
        public SubscriptionStatusUIMessageBase(ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(languageService, sideStorage)
        {
            Duration = settingsService.Oem.Manufacturer == OemManufacturer.Samsung ? UIMessageDurationType.ThreeSec : UIMessageDurationType.Default;
        }

        protected override void OnInit()
        {
            Logo = "brabeza.png";
        }
    }
}
