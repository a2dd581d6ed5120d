/*
 * Base for executers that react to connection status. It watches the core service's CurrentStatus,
 * drops repeats of the last status seen, and on the dispatcher records the previous and current
 * status before calling Execute. Showing is not allowed on original HP OEM installations and is
 * suppressed while the client app is in the foreground.
 */
using System;
using System.Reactive.Linq;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    public abstract class StatusNotificationExecuterBase : NotificationExecuterBase
    {
        private static readonly ILog Log = LogManager.GetLogger<StatusNotificationExecuterBase>();

        private readonly IClientUIService _clientUiService;
        private readonly ISettingsService _settingsService;
        private ApplicationStatus _currentStatus;
        private ApplicationStatus _previousStatus;

        public StatusNotificationExecuterBase(
            IApplicationCoreService coreService,
            ISyncContext syncContext,
            INotificationProvider notificationProvider,
            IClientUIService clientUiService,
            ISettingsService settingsService)
            : base(notificationProvider)
        {
            _clientUiService = clientUiService;
            _settingsService = settingsService;

            // Example: a move from status A to Connected sets PreviousStatus to A and the current
            // status to Connected. A second Connected in a row is filtered out, so Execute is not
            // called again. Before the first change both fields hold the enum's default value.
            coreService.ObserveProperty(x => x.CurrentStatus)
                .Where(status => status != _currentStatus)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(status =>
                {
                    _previousStatus = _currentStatus;
                    _currentStatus = status;
                    Execute();
                });
        }

        protected ApplicationStatus PreviousStatus => _previousStatus;

        public override bool CanExecute()
        {
            return base.CanExecute() && !_settingsService.Oem.IsHpOemOriginalInstallation();
        }

        public override bool ShouldShow()
        {
            Log.InfoFormat("IsClientAppForeground is {0}", _clientUiService.IsClientAppForeground);
            return !_clientUiService.IsClientAppForeground;
        }
    }
}
