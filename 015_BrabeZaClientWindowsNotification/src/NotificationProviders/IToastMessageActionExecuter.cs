namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// Runs the action of a toast button: identifier is the message type name, arg the button's tag.
    /// </summary>
    public interface IToastMessageActionExecuter
    {
        void ExecuteMessageAction(string identifier, string arg);
    }
}
