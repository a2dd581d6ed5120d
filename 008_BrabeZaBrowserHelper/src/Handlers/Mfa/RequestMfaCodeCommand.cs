/*
 * Command with no parameters, identified only by its name constant "RequestMfaCode".
 */
namespace BrabeZa.BrowserHelper.Handlers.Mfa;

public class RequestMfaCodeCommand : IBrowserCommand
{
    public const string Name = "RequestMfaCode";
}
