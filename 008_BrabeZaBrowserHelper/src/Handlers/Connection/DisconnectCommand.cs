/*
 * A command with no parameters; its Name labels the status reply.
 */
namespace BrabeZa.BrowserHelper.Handlers.Connection;

public class DisconnectCommand : IBrowserCommand
{
    public const string Name = "Disconnect";
}
