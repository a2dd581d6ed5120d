/*
 * Data-free command type whose Name constant holds the GetStatus command string.
 */
namespace BrabeZa.BrowserHelper.Handlers.Status;

public class GetStatusCommand : IBrowserCommand
{
    public const string Name = "GetStatus";
}
