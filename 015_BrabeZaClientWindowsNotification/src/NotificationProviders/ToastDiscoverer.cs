/*
 * Re-registers toasts that are already in the Windows notification history. Each toast gets a
 * fresh identifier ending in "#discovered" and is added to the toast provider. If its Tag names a
 * message type that has an executer, that executer's message is initialized again and its last
 * shown id is pointed at this toast.
 */
using System;
using Common.Logging;
using BrabeZa.Client.Windows.Notification.App.NotificationExecuter;
using global::Windows.UI.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    public class ToastDiscoverer : IToastDiscoverer
    {
        private readonly INotificationExecuterFactory _notificationExecuterFactory;
        private readonly IToastNotificationProvider _toastNotificationProvider;

        public ToastDiscoverer(IToastNotificationProvider toastNotificationProvider, INotificationExecuterFactory notificationExecuterFactory)
        {
            _notificationExecuterFactory = notificationExecuterFactory;
            _toastNotificationProvider = toastNotificationProvider;
        }

        public void Discover(ToastNotification[] toastNotifications)
        {
            if (toastNotifications != null)
            {
                foreach (var toastNotification in toastNotifications)
                {
                    // The "discovered" text makes ToastNotificationProvider.Close remove the toast
                    // from history instead of hiding it.
                    var identifier = Guid.NewGuid().ToString() + "#discovered";

                    _toastNotificationProvider.AddDiscoveredNotification(identifier, toastNotification);

                    // ToastNotificationProvider sets each shown toast's Tag to the message type
                    // name, which is the factory's key. An untagged or unknown toast gets no
                    // executer.
                    var executer = _notificationExecuterFactory.Create(toastNotification.Tag);
                    if (executer != null)
                    {
                        executer.Message?.Init();
                        executer.LastShownNotificationId = identifier;
                    }
                }
            }
        }
    }
}
