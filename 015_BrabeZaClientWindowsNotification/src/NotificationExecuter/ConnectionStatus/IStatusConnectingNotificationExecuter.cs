namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.ConnectionStatus
{
    /// <summary>
    /// The StatusConnectingNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IStatusConnectingNotificationExecuter : INotificationExecuter
    {
    }
}
