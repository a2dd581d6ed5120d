/*
 * Reads commands from the browser one at a time and passes each to the handler registered for its
 * concrete type. RunAsync loops: it waits on the browser client for the next IBrowserCommand,
 * picks the matching handler by type pattern, and awaits that handler before reading again, so
 * commands handled by this listener never overlap. Other failures in receiving or handling are
 * reported back to the browser through SendErrorAsync, logged, and followed by a one-second pause
 * before the loop resumes. The loop exits through a break only when the browser connection closes
 * or the caller's token is cancelled.
 */
using BrabeZa.BrowserHelper.Handlers.Connection;
using BrabeZa.BrowserHelper.Handlers.IAM;
using BrabeZa.BrowserHelper.Handlers.Location;
using BrabeZa.BrowserHelper.Handlers.Mfa;
using BrabeZa.BrowserHelper.Handlers.Others;
using BrabeZa.BrowserHelper.Handlers.PWM;
using BrabeZa.BrowserHelper.Handlers.Status;
using BrabeZa.BrowserHelper.Services.Browser;
using Microsoft.Extensions.Logging;

namespace BrabeZa.BrowserHelper.Handlers;

public class CommandListener : ICommandListener
{
    /// <summary>
    /// Single browser channel: commands are received through it and error texts are sent back
    /// through it.
    /// </summary>
    private readonly IBrowserClient _client;
    private readonly ICommandHandler<ConnectCommand> _connectCommandHandler;
    private readonly ICommandHandler<DisconnectCommand> _disconnectCommandHandler;
    private readonly ICommandHandler<BrabeZa.BrowserHelper.Handlers.PWM.FetchApiAccessTokenCommand> _fetchApiAccessTokenCommandHandler;
    private readonly ICommandHandler<BrabeZa.BrowserHelper.Handlers.PWM.GetApiAccessTokenCommand> _getApiAccessTokenCommandHandler;
    private readonly ICommandHandler<GetLocationsCommand> _getLocationsHandler;
    private readonly ICommandHandler<GetMessagesCommand> _getMessagesHandler;
    /// <summary>
    /// The Prefs namespace has no using directive, so this command type is named relative to
    /// Handlers.
    /// </summary>
    private readonly ICommandHandler<Handlers.Prefs.GetPreferencesCommand> _getPreferencesHandler;
    private readonly ICommandHandler<GetStatusCommand> _getStatusHandler;
    private readonly ICommandHandler<LaunchAppCommand> _launchCommandHandler;
    private readonly ILogger<CommandListener> _logger;
    private readonly ICommandHandler<OpenPreferencesCommand> _openPreferencesHandler;
    private readonly ICommandHandler<RequestMfaCodeCommand> _requestMfaCodeCommandHandler;
    private readonly ICommandHandler<ResetStateCommand> _resetStateHandler;
    private readonly ICommandHandler<RetryConnectCommand> _retryConnectHandler;
    private readonly ICommandHandler<SelectLocationCommand> _selectLocationHandler;
    private readonly ICommandHandler<ValidateMfaCodeCommand> _validateMfaCodeCommandHandler;

    /// <summary>
    /// Each command type gets exactly one handler, so adding a command means adding a parameter, a
    /// field and a switch arm in RunAsync.
    /// </summary>
    public CommandListener(ILogger<CommandListener> logger,
        IBrowserClient client,
        ICommandHandler<GetStatusCommand> getStatusHandler,
        ICommandHandler<SelectLocationCommand> selectLocationHandler,
        ICommandHandler<GetLocationsCommand> getLocationsHandler,
        ICommandHandler<Handlers.Prefs.GetPreferencesCommand> getPreferencesHandler,
        ICommandHandler<ResetStateCommand> resetStateHandler,
        ICommandHandler<GetMessagesCommand> getMessagesHandler,
        ICommandHandler<ConnectCommand> connectHandler,
        ICommandHandler<DisconnectCommand> disconnectHandler,
        ICommandHandler<RetryConnectCommand> retryConnectHandler,
        ICommandHandler<OpenPreferencesCommand> openPreferencesHandler,
        ICommandHandler<LaunchAppCommand> launchCommandHandler,
        ICommandHandler<BrabeZa.BrowserHelper.Handlers.PWM.GetApiAccessTokenCommand> getApiAccessTokenCommandHandler,
        ICommandHandler<BrabeZa.BrowserHelper.Handlers.PWM.FetchApiAccessTokenCommand> fetchApiAccessTokenCommandHandler,
        ICommandHandler<RequestMfaCodeCommand> requestMfaCodeCommandHandler,
        ICommandHandler<ValidateMfaCodeCommand> validateMfaCodeCommandHandler)
    {
        _logger = logger;
        _client = client;
        _getStatusHandler = getStatusHandler;
        _selectLocationHandler = selectLocationHandler;
        _getLocationsHandler = getLocationsHandler;
        _getPreferencesHandler = getPreferencesHandler;
        _resetStateHandler = resetStateHandler;
        _getMessagesHandler = getMessagesHandler;
        _connectCommandHandler = connectHandler;
        _disconnectCommandHandler = disconnectHandler;
        _retryConnectHandler = retryConnectHandler;
        _openPreferencesHandler = openPreferencesHandler;
        _launchCommandHandler = launchCommandHandler;
        _getApiAccessTokenCommandHandler = getApiAccessTokenCommandHandler;
        _fetchApiAccessTokenCommandHandler = fetchApiAccessTokenCommandHandler;
        _requestMfaCodeCommandHandler = requestMfaCodeCommandHandler;
        _validateMfaCodeCommandHandler = validateMfaCodeCommandHandler;
    }

    public async Task RunAsync(CancellationToken cancelToken = default)
    {
        // Each iteration handles exactly one command.
        while (true)
        {
            try
            {
                // The listener token is passed so that cancellation can interrupt the wait for the
                // next command.
                var command = await _client.ReceiveAsync<IBrowserCommand>(cancelToken);
                // Any command type without an arm falls to the discard arm, whose exception is
                // caught below and reaches the browser as "Unknown command" followed by the type
                // name.
                var handleTask = command switch
                {
                    GetStatusCommand statusCmd => _getStatusHandler.HandleAsync(statusCmd, cancelToken),
                    GetLocationsCommand statusCmd => _getLocationsHandler.HandleAsync(statusCmd, cancelToken),
                    SelectLocationCommand statusCmd => _selectLocationHandler.HandleAsync(statusCmd, cancelToken),
                    Handlers.Prefs.GetPreferencesCommand prefCmd => _getPreferencesHandler.HandleAsync(prefCmd,
                        cancelToken),
                    ResetStateCommand resetState => _resetStateHandler.HandleAsync(resetState, cancelToken),
                    GetMessagesCommand getMessages => _getMessagesHandler.HandleAsync(getMessages, cancelToken),
                    ConnectCommand connect => _connectCommandHandler.HandleAsync(connect, cancelToken),
                    DisconnectCommand disconnect => _disconnectCommandHandler.HandleAsync(disconnect, cancelToken),
                    RetryConnectCommand retryConnect => _retryConnectHandler.HandleAsync(retryConnect, cancelToken),
                    LaunchAppCommand launchApp => _launchCommandHandler.HandleAsync(launchApp, cancelToken),
                    OpenPreferencesCommand openPreferences => _openPreferencesHandler.HandleAsync(openPreferences, cancelToken),
                    BrabeZa.BrowserHelper.Handlers.PWM.GetApiAccessTokenCommand getApiAccessTokenCommand => _getApiAccessTokenCommandHandler.HandleAsync(getApiAccessTokenCommand, cancelToken),
                    BrabeZa.BrowserHelper.Handlers.PWM.FetchApiAccessTokenCommand fetchApiAccessTokenCommand => _fetchApiAccessTokenCommandHandler.HandleAsync(fetchApiAccessTokenCommand, cancelToken),
                    RequestMfaCodeCommand requestMfaCode => _requestMfaCodeCommandHandler.HandleAsync(requestMfaCode,
                        cancelToken),
                    ValidateMfaCodeCommand validateMfaCode => _validateMfaCodeCommandHandler.HandleAsync(validateMfaCode,
                        cancelToken),
                    _ => throw new Exception($"Unknown command {command.GetType()}")
                };
                // Awaiting inside the try lets handler exceptions reach the catch blocks, and the
                // next command is not read until this one has finished.
                await handleTask;
            }
            catch (BrowserConnectionClosedException)
            {
                // No error is sent on this path, because the connection to the browser is already
                // closed.
                _logger.LogInformation("Browser connection closed, stopping");
                break;
            }
            catch (OperationCanceledException) when (cancelToken.IsCancellationRequested)
            {
                _logger.LogInformation("Cancellation requested, stopping");
                // Cancellation of the listener token also ends the loop; a handler's own internal
                // cancel is treated as an ordinary failure.
                break;
            }
            catch (Exception e)
            {
                // Only the exception message goes to the browser, while the full exception goes to
                // the log; if this send throws, that exception leaves RunAsync because it is
                // outside the try.
                await _client.SendErrorAsync(e.Message, cancelToken);

                _logger.LogError(e, "Error processing browser command");

                // The one-second pause stops a receive that keeps failing from spinning; a
                // cancellation during the pause throws OperationCanceledException out of RunAsync
                // instead of reaching the break above.
                await Task.Delay(1000, cancelToken);
            }
        }
    }
}
