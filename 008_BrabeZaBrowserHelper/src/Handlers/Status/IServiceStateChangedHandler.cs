namespace BrabeZa.BrowserHelper.Handlers.Status;

/// <summary>
/// Pushes one kind of event to the browser from Init on.
/// </summary>
public interface IServiceStateChangedHandler
{
    void Init();
}
