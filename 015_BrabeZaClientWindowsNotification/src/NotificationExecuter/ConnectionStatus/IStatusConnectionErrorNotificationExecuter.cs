namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    /// <summary>
    /// The StatusConnectionErrorNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IStatusConnectionErrorNotificationExecuter : INotificationExecuter
    {
    }
}
