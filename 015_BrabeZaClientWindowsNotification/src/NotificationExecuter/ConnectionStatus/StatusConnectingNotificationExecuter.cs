/*
 * Decides whether to show the connecting notification and shows it. The constructor builds one
 * ConnectingMessage. CanExecute combines the base check with the status, the preference and the
 * status history, and OnExecute passes the message to the notification provider and returns the
 * provider's result.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    public class StatusConnectingNotificationExecuter : StatusNotificationExecuterBase,
        IStatusConnectingNotificationExecuter
    {
        private readonly IApplicationCoreService _coreService;
        private readonly INotificationProvider _notificationProvider;
        private readonly IPreferencesService _preferencesService;
        private readonly IClientUIService _clientUIService;

        public StatusConnectingNotificationExecuter(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, IApplicationCoreService coreService,
            ISyncContext syncContext, INotificationProvider notificationProvider, IClientUIService clientUIService,
            IPreferencesService preferencesService, IAppContext context, IVpnService vpnService,
            ILocationsService locationsService, ISettingsService settingsService)
            : base(coreService, syncContext, notificationProvider, clientUIService, settingsService)
        {
            _coreService = coreService;
            _notificationProvider = notificationProvider;
            _preferencesService = preferencesService;
            _clientUIService = clientUIService;

            // Built once here and reused by every OnExecute call; the locations, VPN, context and
            // side-storage services reach only the message.
            Message = new ConnectingMessage(locationsService, vpnService, context, _preferencesService, clientUIService,
                languageService, sideStorage);
        }

        public override bool CanExecute()
        {
            var preferences = _preferencesService.Preferences;

            // First gate: the current status must be Connecting and the Autoconnect preference
            // must be on. If either fails, the history scan below is skipped.
            var canExecute = _coreService.CurrentStatus == ApplicationStatus.Connecting &&
                preferences.Autoconnect;

            if (canExecute)
            {
                var uiLastOpenedTime = _clientUIService.StartingTimeOfClientApp;

                // Keeps only history entries recorded at or after the client UI start time. With
                // no start time the filter yields nothing, and the next step rejects that case
                // anyway.
                var statusHistoryAfterLastUILaunch = _coreService.StatusHistory
                    .Where(x => uiLastOpenedTime.HasValue ? x.Time >= uiLastOpenedTime : false)
                    .Select(y => y.Status);

                // Requires a known UI start time and no Connected entry since then. Example: UI
                // started at T and Connecting was logged at T+1 min gives true; if Connected was
                // logged at T+2 min and Connecting again at T+5 min, the result is false.
                canExecute = uiLastOpenedTime.HasValue &&
                    !statusHistoryAfterLastUILaunch.Contains(ApplicationStatus.Connected);
            }

            // Non-short-circuit &, so base.CanExecute() runs even when the local conditions
            // already failed.
            return base.CanExecute() & canExecute;
        }

        public override string OnExecute()
        {
            return _notificationProvider.Show(Message);
        }
    }
}
