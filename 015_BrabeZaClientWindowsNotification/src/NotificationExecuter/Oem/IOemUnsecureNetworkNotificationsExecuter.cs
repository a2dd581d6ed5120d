namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    /// <summary>
    /// The OemUnsecureNetworkNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IOemUnsecureNetworkNotificationsExecuter : INotificationExecuter
    {
    }
}
