namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    /// <summary>
    /// The OemSecureNetworkNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IOemSecureNetworkNotificationsExecuter : INotificationExecuter
    {
    }
}
