using global::Windows.UI.Notifications;

namespace BrabeZa.Client.Windows.Notification.App.ToastUWPSupport
{
    /// <summary>
    /// Shows, hides and removes toasts of this app, and lists those still in the action center.
    /// </summary>
    public interface IToastManager
    {
        void Show(ToastNotification toastNotification);
        void Hide(ToastNotification toastNotification);
        void Remove(ToastNotification toastNotification);
        ToastNotification[] GetHistory();
    }
}
