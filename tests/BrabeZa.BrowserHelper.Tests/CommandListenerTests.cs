/*
 * Checks that the command listener treats a TaskCanceledException thrown by one handler call as an
 * error for the browser and goes on to the next command. The fake browser hands out queued
 * commands and records error texts. It ends the run by throwing BrowserConnectionClosedException
 * once its queue is empty.
 */
using BrabeZa.BrowserHelper.Handlers;
using BrabeZa.BrowserHelper.Handlers.Status;
using BrabeZa.BrowserHelper.Services.Browser;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.BrowserHelper.Tests;

public class CommandListenerTests
{
    private sealed class Browser : IBrowserClient
    {
        private readonly Queue<IBrowserCommand> _commands;
        public readonly List<string> Errors = new();

        public Browser(params IBrowserCommand[] commands) => _commands = new Queue<IBrowserCommand>(commands);

        public Task SendAsync<T>(T value, CancellationToken cancelToken = default) => Task.CompletedTask;

        public Task SendErrorAsync(string errorText, CancellationToken cancelToken = default)
        {
            Errors.Add(errorText);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Each dequeued command is cast to the requested type; with two commands queued, the third
        /// receive throws and RunAsync returns.
        /// </summary>
        public Task<T> ReceiveAsync<T>(CancellationToken cancelToken = default) =>
            _commands.Count > 0 ? Task.FromResult((T)_commands.Dequeue()) : throw new BrowserConnectionClosedException();
    }

    private sealed class StatusHandler : ICommandHandler<GetStatusCommand>
    {
        public int Calls;

        public Task HandleAsync(GetStatusCommand command, CancellationToken cancelToken = default) =>
            ++Calls == 1 ? throw new TaskCanceledException("timed out") : Task.CompletedTask;
    }

    [Fact]
    public async Task AHandlersOwnTimeoutIsAnErrorAndTheNextCommandIsHandled()
    {
        var browser = new Browser(new GetStatusCommand(), new GetStatusCommand());
        var status = new StatusHandler();
        var listener = new CommandListener(NullLogger<CommandListener>.Instance, browser, status,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null);

        await listener.RunAsync();

        Assert.Equal(2, status.Calls);
        Assert.Equal(new[] { "timed out" }, browser.Errors);
    }
}
