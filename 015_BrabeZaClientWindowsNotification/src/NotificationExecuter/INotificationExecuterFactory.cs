using BrabeZa.Client.Windows.Notification.App.Messages;

namespace BrabeZa.Client.Windows.Notification.App.NotificationExecuter
{
    /// <summary>
    /// Finds the executer of a message type name (the toast Tag).
    /// </summary>
    public interface INotificationExecuterFactory
    {
        INotificationExecuter Create(string messageTypeName);
        INotificationExecuter Create(UIMessage message);
    }
}
