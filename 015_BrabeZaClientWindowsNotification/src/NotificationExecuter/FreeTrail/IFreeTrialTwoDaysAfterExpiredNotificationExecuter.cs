namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    /// <summary>
    /// The FreeTrialTwoDaysAfterExpiredNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IFreeTrialTwoDaysAfterExpiredNotificationExecuter : INotificationExecuter
    {
    }
}
