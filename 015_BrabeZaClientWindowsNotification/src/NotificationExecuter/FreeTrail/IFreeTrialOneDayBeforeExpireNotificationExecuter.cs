namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    /// <summary>
    /// The FreeTrialOneDayBeforeExpireNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IFreeTrialOneDayBeforeExpireNotificationExecuter : INotificationExecuter
    {
    }
}
