/*
 * Builds the connection-failed notification, whose texts and buttons depend on whether traffic
 * guard is on. OnPreInit stores the preference in TrafficGuard before OnInit picks the lock-on or
 * lock-off title and description, sets the not-connected logo and adds the buttons. With guard on,
 * the user gets two buttons, unblock and then try again; with guard off, only try again.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class ConnectionErrorMessage : ConnectionStatusUIMessageBase
    {
        private readonly IVpnService _vpnService;
        private readonly IAppContext _appContext;
        private readonly IPreferencesService _preferencesService;
        private readonly IApplicationCoreService _coreService;

        public ConnectionErrorMessage(ILocationsService locationsService, IVpnService vpnService, IAppContext appContext, IPreferencesService preferencesService, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage, IApplicationCoreService coreService) : base(clientUIService, languageService, sideStorage, locationsService, appContext)
        {
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _coreService = coreService ?? throw new ArgumentNullException(nameof(coreService));
            _vpnService = vpnService ?? throw new ArgumentNullException(nameof(vpnService));
            _appContext = appContext ?? throw new ArgumentNullException(nameof(appContext));
        }

        private bool _trafficGuard;

        public bool TrafficGuard
        {
            get => _trafficGuard;
            protected set => this.SetProperty(ref _trafficGuard, value);
        }

        protected override void OnInit()
        {
            base.OnInit();

            // The title and description branch on the same flag, so both always come from the same
            // lock-on or lock-off family of keys.
            Title = TrafficGuard ? LanguageHelper.ReadKey("notification.error_connection_failed.network_lock_on.title", GetLanguage()) : LanguageHelper.ReadKey("notification.error_connection_failed_network_lock_off.title", GetLanguage());
            Description = TrafficGuard ? string.Format(LanguageHelper.ReadKey("notification.error_connection_failed.network_lock_on.text", GetLanguage()), GetLocationName()) : string.Format(LanguageHelper.ReadKey("notification.error_connection_failed_network_lock_off.text", GetLanguage()), GetLocationName());
            Logo = "brabeza_not_connected.png";

            // The unblock button is added only when guard is on, and before try again, so it is
            // listed first; its action calls Disconnect on the VPN service.
            if (TrafficGuard)
            {
                MessageActions.Add(new UIMessageAction
                {
                    Arg = $"{GetType().Name}#unblock",
                    Text = LanguageHelper.ReadKey("notification.error_connection_failed_unblock_internet.text", GetLanguage()),
                    Action = () => _vpnService.Disconnect()
                });
            }

            // This button is added in both cases. The lambda reads _appContext.Location when
            // clicked, not when built, so it connects to whatever location is current at that
            // moment; its Arg reads "ConnectionErrorMessage#try_again".
            MessageActions.Add(new UIMessageAction
            {
                Arg = $"{GetType().Name}#try_again",
                Text = LanguageHelper.ReadKey("notification.error_connection_failed_try_again.text", GetLanguage()),
                Action = () => _vpnService.Connect(_appContext.Location)
            });
        }

        protected override void OnPreInit()
        {
            base.OnPreInit();
            // A level above zero means on. This has to run before OnInit reads the flag, which
            // Init guarantees by calling OnPreInit first.
            TrafficGuard = _preferencesService.Preferences.TrafficGuardLevel > 0;
        }
    }
}
