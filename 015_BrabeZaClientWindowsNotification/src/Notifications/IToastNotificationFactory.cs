using BrabeZa.Client.Windows.Notification.App.Messages;
using Microsoft.Toolkit.Uwp.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.Notifications
{
    /// <summary>
    /// Builds the toast content of a message.
    /// </summary>
    public interface IToastNotificationFactory
    {
        ToastContentBuilder CreateToastNotificationBuilder(UIMessage message);
    }
}
