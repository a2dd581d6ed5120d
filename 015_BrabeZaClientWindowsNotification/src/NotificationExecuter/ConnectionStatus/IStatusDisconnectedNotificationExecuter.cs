namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    /// <summary>
    /// The StatusDisconnectedNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IStatusDisconnectedNotificationExecuter : INotificationExecuter
    {
    }
}
