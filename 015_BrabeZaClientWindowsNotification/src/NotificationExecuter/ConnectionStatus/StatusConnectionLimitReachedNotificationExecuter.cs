/*
 * Shows the connection-limit notification. The constructor builds one
 * ConnectionLimitReachedMessage from the locations, app context, UI, language and side-storage
 * services, and CanExecute lets the single provider call in OnExecute through only while the core
 * status is ConnectionLimitReached.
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
    public class StatusConnectionLimitReachedNotificationExecuter : StatusNotificationExecuterBase,
        IStatusConnectionLimitReachedNotificationExecuter
    {
        private readonly IApplicationCoreService _coreService;
        private readonly INotificationProvider _notificationProvider;

        public StatusConnectionLimitReachedNotificationExecuter(ILocationsService locationsService,
            IAppContext appContext, ILanguageService languageService,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            IApplicationCoreService coreService, ISyncContext syncContext,
            INotificationProvider notificationProvider, IClientUIService clientUIService,
            ISettingsService settingsService)
            : base(coreService, syncContext, notificationProvider, clientUIService, settingsService)
        {
            _notificationProvider = notificationProvider;
            _coreService = coreService;

            Message = new ConnectionLimitReachedMessage(locationsService, appContext, clientUIService, languageService,
                sideStorage);
        }

        public override bool CanExecute()
        {
            // Short-circuit &&: when the base check fails, the core status is not read.
            return base.CanExecute() && _coreService.CurrentStatus == ApplicationStatus.ConnectionLimitReached;
        }

        public override string OnExecute()
        {
            // Returns the provider's result for the message built in the constructor; the same
            // message instance is shown each time.
            return _notificationProvider.Show(Message);
        }
    }
}
