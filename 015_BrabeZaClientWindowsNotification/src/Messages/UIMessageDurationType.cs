namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    /// <summary>
    /// Infinite, the default value, makes the toast a reminder that stays; Long keeps a toast long,
    /// every other value short.
    /// </summary>
    public enum UIMessageDurationType
    {
        Infinite,
        Default,
        Short,
        Long,
        ThreeSec,
        FiveSec
    }
}
