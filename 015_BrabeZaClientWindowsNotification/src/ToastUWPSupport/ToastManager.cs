/*
 * Wraps ToastNotificationManagerCompat to show and hide toasts, remove them from the action center
 * and read its history. Each show or hide creates a fresh notifier, and the class keeps no state
 * of its own.
 */
using System.Linq;
using Microsoft.Toolkit.Uwp.Notifications;
using global::Windows.UI.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.ToastUWPSupport
{
    /// <summary>
    /// The toast platform of a desktop app, through ToastNotificationManagerCompat.
    /// </summary>
    public class ToastManager : IToastManager
    {
        public void Show(ToastNotification toastNotification)
        {
            ToastNotificationManagerCompat.CreateToastNotifier().Show(toastNotification);
        }

        public void Hide(ToastNotification toastNotification)
        {
            ToastNotificationManagerCompat.CreateToastNotifier().Hide(toastNotification);
        }

        public void Remove(ToastNotification toastNotification)
        {
            // Removal goes by the toast's Tag and Group rather than by the object, so whatever
            // history entry has that pair is removed.
            ToastNotificationManagerCompat.History.Remove(toastNotification.Tag, toastNotification.Group);
        }

        public ToastNotification[] GetHistory()
        {
            return ToastNotificationManagerCompat.History.GetHistory().ToArray();
        }
    }
}
