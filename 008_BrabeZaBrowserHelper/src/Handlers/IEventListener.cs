namespace BrabeZa.BrowserHelper.Handlers;

/// <summary>
/// Starts pushing the app service's state changes to the browser.
/// </summary>
public interface IEventListener
{
    void Start();
}
