/*
 * Builds the notice shown to a free-trial user who has not connected yet. It derives directly from
 * UIMessage, so OnInit sets the logo itself, along with the title, description and hero image, and
 * adds one connect button.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class FreeTrialHasntConnectedYetMessage : UIMessage
    {
        private readonly IVpnService _vpnService;
        private readonly IAppContext _appContext;
        private readonly IClientUIService _clientUIService;

        public FreeTrialHasntConnectedYetMessage(IVpnService vpnService, IAppContext appContext, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, ISettingsService settingsService) : base(languageService, sideStorage)
        {
            _vpnService = vpnService ?? throw new ArgumentNullException(nameof(vpnService));
            _appContext = appContext ?? throw new ArgumentNullException(nameof(appContext));
            _clientUIService = clientUIService;

            // Duration is fixed at construction from the OEM manufacturer: Samsung gets ThreeSec
            // and any other maker gets Default, and later settings changes do not alter an
            // existing instance.
            Duration = settingsService.Oem.Manufacturer == OemManufacturer.Samsung ? UIMessageDurationType.ThreeSec : UIMessageDurationType.Default;
        }

        protected override void OnInit()
        {
            // There is no base.OnInit call, because the UIMessage version is abstract.
            Title = LanguageHelper.ReadKey("notification.free_trial_hasnt_connected_yet.title", GetLanguage());
            Description = LanguageHelper.ReadKey("notification.free_trial_hasnt_connected_yet.text", GetLanguage());
            Logo = "brabeza.png";
            Image = "hero-free-trial-hasnt-connected-yet.png";

            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#connect",
                Text = LanguageHelper.ReadKey("notification.free_trial_hasnt_connected_yet_connect.button_label", GetLanguage()),
                Action = () =>
                {
                    // The client app opens before the connection starts, and the location is read
                    // from the app context at click time, not at Init.
                    _clientUIService.OpenClientApp();
                    _vpnService.Connect(_appContext.Location);
                }
            });
        }
    }
}
