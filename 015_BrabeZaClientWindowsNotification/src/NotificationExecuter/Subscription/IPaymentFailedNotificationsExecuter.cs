namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.Subscription
{
    /// <summary>
    /// The PaymentFailedNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IPaymentFailedNotificationsExecuter : INotificationExecuter
    {
    }
}
