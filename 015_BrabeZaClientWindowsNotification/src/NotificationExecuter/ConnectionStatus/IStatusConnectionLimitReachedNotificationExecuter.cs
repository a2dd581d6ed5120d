namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    /// <summary>
    /// The StatusConnectionLimitReachedNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IStatusConnectionLimitReachedNotificationExecuter : INotificationExecuter
    {
    }
}
