/*
 * Command with no parameters, identified only by its name constant "GetMessages".
 */
namespace BrabeZa.BrowserHelper.Handlers.IAM;

public class GetMessagesCommand : IBrowserCommand
{
    public const string Name = "GetMessages";
}
