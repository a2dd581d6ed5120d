namespace BrabeZa.Client.Windows.Notification.App.Popups;

/// <summary>
/// AlwaysOpen stays until the user acts; Long hides by itself.
/// </summary>
public enum PopupDuration
{
    AlwaysOpen,
    Long
}
