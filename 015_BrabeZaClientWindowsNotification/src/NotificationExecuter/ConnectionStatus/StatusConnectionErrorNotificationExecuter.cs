/*
 * Shows the connection-error notification when the core reports a failed or ending connection. The
 * constructor builds one ConnectionErrorMessage, the only consumer of the core service besides
 * this class. CanExecute tests the current status together with the base check, and OnExecute
 * hands the message to the provider and returns its result.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Managers.Settings;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    public class StatusConnectionErrorNotificationExecuter : StatusNotificationExecuterBase,
        IStatusConnectionErrorNotificationExecuter
    {
        private readonly IApplicationCoreService _coreService;
        private readonly INotificationProvider _notificationProvider;

        public StatusConnectionErrorNotificationExecuter(ILocationsService locationsService,
            ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            IApplicationCoreService coreService, ISyncContext syncContext,
            INotificationProvider notificationProvider, IClientUIService clientUIService,
            IPreferencesService preferencesService, IAppContext context, IVpnService vpnService,
            ISettingsService settingsService)
            : base(coreService, syncContext, notificationProvider, clientUIService, settingsService)
        {
            _notificationProvider = notificationProvider;
            _coreService = coreService;

            // Built once and reused on every OnExecute call; preferences, locations, VPN and side
            // storage reach only the message.
            Message = new ConnectionErrorMessage(locationsService, vpnService, context, preferencesService,
                clientUIService, languageService, sideStorage, coreService);
        }

        public override bool CanExecute()
        {
            // Accepts exactly three statuses: ConnectionError, Disconnecting and
            // Disconnecting_Connected_Updating. Any other status, Disconnected included, yields
            // false.
            var canExecute = _coreService.CurrentStatus == ApplicationStatus.ConnectionError ||
                _coreService.CurrentStatus == ApplicationStatus.Disconnecting ||
                _coreService.CurrentStatus == ApplicationStatus.Disconnecting_Connected_Updating;

            // Non-short-circuit &: the base check is evaluated even when the status test failed.
            return base.CanExecute() & canExecute;
        }

        public override string OnExecute()
        {
            return _notificationProvider.Show(Message);
        }
    }
}
