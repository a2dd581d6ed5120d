namespace BrabeZa.BrowserHelper.Handlers;

/// <summary>
/// Reads the browser's commands and answers them until the connection closes.
/// </summary>
public interface ICommandListener
{
    Task RunAsync(CancellationToken cancelToken = default);
}
