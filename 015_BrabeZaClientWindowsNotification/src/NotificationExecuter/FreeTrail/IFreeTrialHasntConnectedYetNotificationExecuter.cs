namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.FreeTrail
{
    /// <summary>
    /// The FreeTrialHasntConnectedYetNotificationExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IFreeTrialHasntConnectedYetNotificationExecuter : INotificationExecuter
    {
    }
}
