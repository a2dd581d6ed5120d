/*
 * A command with no parameters; its Name labels the retry's status reply.
 */
namespace BrabeZa.BrowserHelper.Handlers.Connection;

public class RetryConnectCommand : IBrowserCommand
{
    public const string Name = "RetryConnect";
}
