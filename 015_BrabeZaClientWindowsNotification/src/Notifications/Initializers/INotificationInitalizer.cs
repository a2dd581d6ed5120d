using BrabeZa.Client.Utils;

namespace BrabeZa.Client.Windows.Notification.App.Notifications.Initializers
{
    /// <summary>
    /// Registers the toast services in the container, then adopts the toasts left in the history.
    /// </summary>
    public interface INotificationInitalizer
    {
        void Register(AdvancedContainer container);
        void Initialize();
    }
}
