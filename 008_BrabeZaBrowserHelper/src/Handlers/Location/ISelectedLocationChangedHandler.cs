namespace BrabeZa.BrowserHelper.Handlers.Location;

/// <summary>
/// Pushes one kind of event to the browser from Init on.
/// </summary>
public interface ISelectedLocationChangedHandler
{
    void Init();
}
