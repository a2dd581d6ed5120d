namespace BrabeZa.BrowserHelper.Handlers;

/// <summary>
/// Answers one kind of browser command; the reply goes to the browser through IBrowserClient.
/// </summary>
public interface ICommandHandler<in T> where T : IBrowserCommand
{
    Task HandleAsync(T command, CancellationToken cancelToken = default);
}
