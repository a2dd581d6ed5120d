namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    /// <summary>
    /// The StatusConnectedNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IStatusConnectedNotificationExecuter : INotificationExecuter
    {
    }
}
