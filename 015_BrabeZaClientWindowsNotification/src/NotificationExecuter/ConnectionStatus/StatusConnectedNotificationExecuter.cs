/*
 * Connected-status toast. The base calls Execute on each status change. This class builds one
 * ConnectedMessage up front, allows showing only when the base allows it and the core service
 * reports Connected, and shows it through the notification provider without dismissal or failure
 * callbacks.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    public class StatusConnectedNotificationExecuter : StatusNotificationExecuterBase, IStatusConnectedNotificationExecuter
    {
        private readonly IApplicationCoreService _coreService;
        private readonly INotificationProvider _notificationProvider;

        public StatusConnectedNotificationExecuter(
            ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            IApplicationCoreService coreService,
            ISyncContext syncContext,
            INotificationProvider notificationProvider,
            IClientUIService clientUiService,
            IAppContext context,
            IVpnService vpnService,
            ILocationsService locationsService,
            ISettingsService settingsService)
            : base(coreService, syncContext, notificationProvider, clientUiService, settingsService)
        {
            _notificationProvider = notificationProvider;
            _coreService = coreService;

            Message = new ConnectedMessage(locationsService, vpnService, context, clientUiService, languageService, sideStorage);
        }

        public override bool CanExecute()
        {
            // This checks the core service's live status, not the value the base received, so the
            // two can differ if the status changed again before this check runs.
            return base.CanExecute() && _coreService.CurrentStatus == ApplicationStatus.Connected;
        }

        public override string OnExecute()
        {
            return _notificationProvider.Show(Message);
        }
    }
}
