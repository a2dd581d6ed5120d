namespace BrabeZa.BrowserHelper.Handlers.Network;

/// <summary>
/// Pushes one kind of event to the browser from Init on.
/// </summary>
public interface INetworkStateChangedHandler
{
    void Init();
}
