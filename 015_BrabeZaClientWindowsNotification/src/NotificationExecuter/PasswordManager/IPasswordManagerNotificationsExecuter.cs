namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter.PasswordManager
{
    /// <summary>
    /// The PasswordManagerNotificationsExecuter, as the factory and the simulator resolve it.
    /// </summary>
    public interface IPasswordManagerNotificationsExecuter : INotificationExecuter
    {
    }
}
