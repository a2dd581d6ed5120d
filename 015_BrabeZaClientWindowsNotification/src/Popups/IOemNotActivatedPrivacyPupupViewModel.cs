namespace BrabeZa.Client.Windows.Notification.App.Popups;

/// <summary>
/// The not-activated Privacy popup (its view is found by name).
/// </summary>
public interface IOemNotActivatedPrivacyPupupViewModel
{
}
