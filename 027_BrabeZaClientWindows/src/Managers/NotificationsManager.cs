/*
 * Watches the application context's current state and raises user notifications on connection
 * changes. The constructor asks the core service to call Bind when it becomes available. Bind
 * subscribes only once preferences are initialized. Each non-null state is compared with the
 * previous status: a Reconnecting-to-Connected step gives an info notice when traffic guard is on.
 * Reconnecting and InternalError pick title and text by whether traffic guard is on. Every state
 * then ends in ShowErrorNotification, with empty strings for other statuses, and its status is
 * recorded as the previous one.
 */
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Utils;
using System;
using System.Reactive.Linq;

namespace BrabeZa.Client.Windows.Managers
{
    public class NotificationsManager
    {
        private static readonly ILog Log = LogManager.GetLogger<NotificationsManager>();
        private readonly IAppContext _context;
        private readonly IUserNotificationService _ntf;
        private readonly IPreferencesService _preferencesService;
        /// <summary>
        /// Holds the status of the last handled state, starting at the enum default, so the next
        /// state can detect a reconnect finishing.
        /// </summary>
        private ApplicationStatus _previousStatus;

        public NotificationsManager(IAppContext context, IApplicationCoreService coreService, IUserNotificationService ntf, IPreferencesService preferencesService)
        {
            Guard.NotNull(() => context, context);
            Guard.NotNull(() => ntf, ntf);

            _context = context;
            _ntf = ntf;
            _preferencesService = preferencesService;
            // Bind's bool result goes back to the scheduler: false means preferences were not
            // ready and nothing was subscribed.
            coreService.ScheduleCallWhenAvailable(Bind);
        }

        private bool Bind()
        {
            // Preferences are read inside every callback, so subscribing before they are
            // initialized would fail.
            if (!_preferencesService.IsInitialized) return false;

            _context
                .ObserveProperty(c => c.CurrentState)
                .Where(x => x != null)
                .Subscribe(state =>
                {
                    var title = string.Empty;
                    var description = string.Empty;
                    // Traffic guard counts as on for any level above zero; the same flag chooses
                    // the lock_on or lock_off texts below.
                    var shouldNotify = _preferencesService.Preferences.TrafficGuardLevel > 0;

                    // Example: previous Reconnecting, now Connected, level 1 gives the reconnected
                    // info notice with the location name, then the empty error call.
                    if (shouldNotify && _previousStatus == ApplicationStatus.Reconnecting && state.Status == ApplicationStatus.Connected)
                    {
                        _ntf.ShowInfoNotification(LanguageHelper.ReadKey("notification.reconnected_network_lock_on.title"),
                            string.Format(LanguageHelper.ReadKey("notification.reconnected_network_lock_on.text"), _context.Location.Name));
                    }

                    if (state.Status == ApplicationStatus.Reconnecting)
                    {
                        if (shouldNotify)
                        {
                            title = LanguageHelper.ReadKey("notification.reconnecting_network_lock_on.title");
                            // The localized text is a format string whose placeholder receives the
                            // current location's name.
                            description = string.Format(LanguageHelper.ReadKey("notification.reconnecting_network_lock_on.text"), _context.Location.Name);
                        }
                        else
                        {
                            title = LanguageHelper.ReadKey("notification.reconnecting_network_lock_on.title");
                            description = string.Format(LanguageHelper.ReadKey("notification.reconnecting_network_lock_off.text"), _context.Location.Name);
                        }
                    }
                    else if (state.Status == ApplicationStatus.InternalError)
                    {
                        if (shouldNotify)
                        {
                            title = LanguageHelper.ReadKey("notification.error_connection_failed.network_lock_on.title");
                            description = string.Format(LanguageHelper.ReadKey("notification.error_connection_failed.network_lock_on.text"), _context.Location.Name);
                        }
                        else
                        {
                            title = LanguageHelper.ReadKey("notification.error_connection_failed_network_lock_off.title");
                            description = string.Format(LanguageHelper.ReadKey("notification.error_connection_failed_network_lock_off.text"), _context.Location.Name);
                        }
                    }

                    // Reached for every state, so statuses other than Reconnecting and
                    // InternalError pass empty title and text here.
                    _ntf.ShowErrorNotification(title, description);
                    // Recorded last, so the reconnect check above still sees the status before
                    // this one.
                    _previousStatus = state.Status;
                });
            return true;
        }
    }
}
