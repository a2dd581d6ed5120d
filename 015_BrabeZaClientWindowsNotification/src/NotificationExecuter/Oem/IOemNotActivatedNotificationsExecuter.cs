namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    /// <summary>
    /// The OemNotActivatedNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IOemNotActivatedNotificationsExecuter : INotificationExecuter
    {
    }
}
