namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Braze
{
    /// <summary>
    /// The BrazeNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IBrazeNotificationExecuter : INotificationExecuter
    {
    }
}
