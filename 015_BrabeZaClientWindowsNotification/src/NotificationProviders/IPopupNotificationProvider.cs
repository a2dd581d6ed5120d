namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// The provider of the WPF slide-in popups.
    /// </summary>
    public interface IPopupNotificationProvider : INotificationProvider
    {
    }
}
