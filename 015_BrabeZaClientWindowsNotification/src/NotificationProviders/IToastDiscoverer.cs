using global::Windows.UI.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// Hands toasts left in the history to the executers that showed them.
    /// </summary>
    public interface IToastDiscoverer
    {
        void Discover(ToastNotification[] toastNotifications);
    }
}
