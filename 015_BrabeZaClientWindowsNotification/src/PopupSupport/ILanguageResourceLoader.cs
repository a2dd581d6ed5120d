namespace BrabeZa.Client.Windows.Notification.App.PopupSupport;

/// <summary>
/// Loads the string resources of a language into the application.
/// </summary>
public interface ILanguageResourceLoader
{
    void LoadLanguageResource(string language);
}
