using System;
using System.Threading;
using global::Windows.UI.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// Shows a message and returns the id to close it by; an empty id means nothing was shown.
    /// </summary>
    public interface INotificationProvider : IDisposable
    {
        string Show(IMessage message);
        string Show(IMessage message, Action<ToastDismissedEventArgs> OnDismissed, Action<ToastFailedEventArgs> OnFailed,
            CancellationToken cancelToken = default(CancellationToken));
        void Close(string identifier);
    }
}
