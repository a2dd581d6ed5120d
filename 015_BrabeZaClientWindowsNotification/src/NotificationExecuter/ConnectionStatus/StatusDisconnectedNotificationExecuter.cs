/*
 * Shows the disconnected notification only on a transition into Disconnected from an active
 * session. CanExecute combines the base check, the PreviousStatus value from the base class and
 * the current core status, and OnExecute shows the single DisconnectedMessage built in the
 * constructor.
 */
using System.ComponentModel.Composition;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Notification.App.Messages;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Engine;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Utils.Persistance;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Languages.Service;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    public class StatusDisconnectedNotificationExecuter : StatusNotificationExecuterBase,
        IStatusDisconnectedNotificationExecuter
    {
        private readonly IApplicationCoreService _coreService;
        private readonly INotificationProvider _notificationProvider;
        private readonly ISettingsService _settingsService;

        public StatusDisconnectedNotificationExecuter(ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage, IApplicationCoreService coreService,
            ISyncContext syncContext, INotificationProvider notificationProvider, IClientUIService clientUiService,
            IAppContext context, ISettingsService settingsService, ILocationsService locationsService)
            : base(coreService, syncContext, notificationProvider, clientUiService, settingsService)
        {
            _notificationProvider = notificationProvider;
            _settingsService = settingsService;
            _coreService = coreService;

            Message = new DisconnectedMessage(locationsService, context, clientUiService, languageService, sideStorage);
        }

        public override bool CanExecute()
        {
            // Both sides matter: the current status must be Disconnected and the previous one
            // Connectivity_test or Connected. Example: Connected then Disconnected shows;
            // ConnectionError then Disconnected, or Connecting then Disconnected, does not.
            return base.CanExecute() && PreviousStatus.IsOneOf(ApplicationStatus.Connectivity_test,
                ApplicationStatus.Connected) && _coreService.CurrentStatus == ApplicationStatus.Disconnected;
        }

        public override string OnExecute()
        {
            // Returns whatever the notification provider returns for the shared message.
            return _notificationProvider.Show(Message);
        }
    }
}
