namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    /// <summary>
    /// The FreeTrialSevenDaysAfterExpiredNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IFreeTrialSevenDaysAfterExpiredNotificationExecuter : INotificationExecuter
    {
    }
}
