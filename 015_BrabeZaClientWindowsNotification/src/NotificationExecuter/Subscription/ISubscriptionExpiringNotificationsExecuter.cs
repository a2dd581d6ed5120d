namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// The SubscriptionExpiringNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface ISubscriptionExpiringNotificationsExecuter : INotificationExecuter
    {
    }
}
