namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Oem
{
    /// <summary>
    /// The CancelOemNotActivatedNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface ICancelOemNotActivatedNotificationsExecuter : INotificationExecuter
    {
    }
}
