/*
 * Registers the toast services as singletons, then rebuilds provider and executer state from the
 * notification history. Register must run before Initialize, because Initialize resolves services
 * from the container stored there. Initialize passes the manager's history to the discoverer. Any
 * exception is logged rather than thrown, so startup continues without the discovered toasts.
 */
using System;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Client.Windows.Notification.App.ToastUWPSupport;

namespace BrabeZa.Client.Windows.Notification.App.Notifications.Initializers
{
    public class NotificationInitalizer : INotificationInitalizer
    {
        private static readonly ILog Log = LogManager.GetLogger<NotificationInitalizer>();

        /// <summary>
        /// Set in Register; it stays null if Initialize is called first, and the exception that
        /// follows is caught and logged.
        /// </summary>
        private AdvancedContainer _container;

        public void Register(AdvancedContainer container)
        {
            _container = container;

            container.SyncSingleton<IToastMessageActionExecuter, ToastMessageActionExecuter>();
            container.SyncSingleton<IToastDiscoverer, ToastDiscoverer>();

            container.SyncSingleton<IToastMessageIconExtractor, ToastMessageIconExtractor>();
            container.SyncSingleton<IToastManager, ToastManager>();

            // One toast provider under both interfaces, so the toasts the discoverer adds are the
            // ones the executers close.
            container.SyncSingleton<IToastNotificationProvider, ToastNotificationProvider>();
            container.SyncSingletonHandler<INotificationProvider>(c => c.GetInstance<IToastNotificationProvider>());
            container.SyncSingleton<IToastNotificationFactory, ToastNotificationFactory>();
        }

        public void Initialize()
        {
            Log.Info("Initializing toast notifications");

            try
            {
                // Both services are resolved without a key.
                var manager = (IToastManager) _container.GetInstance(typeof(IToastManager), null);
                var toastDiscoverer = (IToastDiscoverer) _container.GetInstance(typeof(IToastDiscoverer), null);
                toastDiscoverer.Discover(manager.GetHistory());
            }
            catch (Exception e)
            {
                Log.Error("Error initializing notifications", e);
            }
        }
    }
}
