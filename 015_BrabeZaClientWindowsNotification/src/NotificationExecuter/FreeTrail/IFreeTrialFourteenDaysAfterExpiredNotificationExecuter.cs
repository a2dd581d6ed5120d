namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    /// <summary>
    /// The FreeTrialFourteenDaysAfterExpiredNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IFreeTrialFourteenDaysAfterExpiredNotificationExecuter : INotificationExecuter
    {
    }
}
