namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    /// <summary>
    /// The FreeTrialOneDayAfterStartedNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IFreeTrialOneDayAfterStartedNotificationExecuter : INotificationExecuter
    {
    }
}
