namespace BrabeZa.Client.Windows.Notification.App.Messages.Base
{
    /// <summary>
    /// A balloon message of the tray icon.
    /// </summary>
    public interface IUIMessage
    {
        string Title { get; }
        string Message { get; }
    }
}
