namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    /// <summary>
    /// The FreeTrialExpiredJustNowNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IFreeTrialExpiredJustNowNotificationExecuter : INotificationExecuter
    {
    }
}
