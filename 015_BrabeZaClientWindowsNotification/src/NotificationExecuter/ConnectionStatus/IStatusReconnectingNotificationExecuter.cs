namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    /// <summary>
    /// The StatusReconnectingNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IStatusReconnectingNotificationExecuter : INotificationExecuter
    {
    }
}
