/*
 * Builds the connecting notification. OnPreInit reads the traffic-guard level from preferences
 * into TrafficGuard. OnInit, which Init always runs afterwards, uses that flag to choose between
 * the network-lock-on and lock-off description texts, each formatted with the location name.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;
using System;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public class ConnectingMessage : ConnectionStatusUIMessageBase
    {
        private readonly IVpnService _vpnService;
        private readonly IPreferencesService _preferencesService;

        public ConnectingMessage(ILocationsService locationsService, IVpnService vpnService, IAppContext appContext, IPreferencesService preferencesService, IClientUIService clientUIService, ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage) : base(clientUIService, languageService, sideStorage, locationsService, appContext)
        {
            _preferencesService = preferencesService ?? throw new ArgumentNullException(nameof(preferencesService));
            _vpnService = vpnService ?? throw new ArgumentNullException(nameof(vpnService));
        }

        private bool _trafficGuard;

        public bool TrafficGuard
        {
            get => _trafficGuard;
            protected set => this.SetProperty(ref _trafficGuard, value);
        }

        protected override void OnPreInit()
        {
            base.OnPreInit();
            // Any level above zero counts as on: for example, level 1 or 2 gives true and 0 gives
            // false. It is read again on each Init, so a changed preference shows the next time.
            TrafficGuard = _preferencesService.Preferences.TrafficGuardLevel > 0;
        }

        protected override void OnInit()
        {
            base.OnInit();
            Title = LanguageHelper.ReadKey("notification.connecting.title", GetLanguage());
            // Only the description depends on TrafficGuard; the title key is the same either way.
            Description = string.Format(LanguageHelper.ReadKey(TrafficGuard ? "notification.connecting_network_lock_on.text" : "notification.connecting_network_lock_off.text", GetLanguage()), GetLocationName());
            Logo = NotificationImageConstants.DefaultBrabeZaLogo;
        }
    }
}
