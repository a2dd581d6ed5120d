/*
 * Shows the reconnecting notification. The constructor builds one ReconnectingMessage from the
 * locations, VPN, context, preferences, UI and language services, and CanExecute admits OnExecute
 * only while the core status is Reconnecting.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    public class StatusReconnectingNotificationExecuter : StatusNotificationExecuterBase,
        IStatusReconnectingNotificationExecuter
    {
        private readonly IApplicationCoreService _coreService;
        private readonly INotificationProvider _notificationProvider;

        public StatusReconnectingNotificationExecuter(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, IApplicationCoreService coreService,
            ISyncContext syncContext, INotificationProvider notificationProvider, IClientUIService clientUIService,
            IPreferencesService preferencesService, IAppContext context, IVpnService vpnService,
            ILocationsService locationsService, ISettingsService settingsService)
            : base(coreService, syncContext, notificationProvider, clientUIService, settingsService)
        {
            _coreService = coreService;
            _notificationProvider = notificationProvider;

            Message = new ReconnectingMessage(locationsService, vpnService, context, preferencesService, clientUIService,
                languageService, sideStorage);
        }

        public override bool CanExecute()
        {
            // Unlike the connecting executer, no preference or history check applies; only the
            // base check and the Reconnecting status decide, and && skips the status read when the
            // base check fails.
            return base.CanExecute() && _coreService.CurrentStatus == ApplicationStatus.Reconnecting;
        }

        public override string OnExecute()
        {
            // Reuses the message built in the constructor and returns the provider's result.
            return _notificationProvider.Show(Message);
        }
    }
}
