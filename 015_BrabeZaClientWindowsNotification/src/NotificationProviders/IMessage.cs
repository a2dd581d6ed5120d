namespace BrabeZa.Client.Windows.Notification.App.NotificationProviders
{
    /// <summary>
    /// A toast or popup message: Init prepares its content, Identifier is the id it was shown under.
    /// </summary>
    public interface IMessage
    {
        string Identifier { get; set; }
        void Init();
    }
}
