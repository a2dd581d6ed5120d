namespace BrabeZa.Client.Windows.Notification.App.Notifications;

/// <summary>
/// Gives the file path of a toast icon or image by its name.
/// </summary>
public interface IToastMessageIconExtractor
{
    string ExtractIcon(string iconName);
}
