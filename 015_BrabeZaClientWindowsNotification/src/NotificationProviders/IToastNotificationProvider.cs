using global::Windows.UI.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// The toast provider, which also takes over toasts found in the history.
    /// </summary>
    public interface IToastNotificationProvider : INotificationProvider
    {
        void AddDiscoveredNotification(string identifier, ToastNotification toastNotification);
    }
}
