namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// The SubscriptionExpiredNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface ISubscriptionExpiredNotificationsExecuter : INotificationExecuter
    {
    }
}
