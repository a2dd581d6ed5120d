namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// The ResetSubscriptionNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IResetSubscriptionNotificationsExecuter : INotificationExecuter
    {
    }
}
