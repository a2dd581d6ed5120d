namespace BrabeZa.BrowserHelper.Handlers.Handshake;

/// <summary>
/// Sends the handshake to the extension once, before any command is read.
/// </summary>
public interface IHandshakeHandler
{
    Task HandleAsync(CancellationToken cancelToken = default);
}
