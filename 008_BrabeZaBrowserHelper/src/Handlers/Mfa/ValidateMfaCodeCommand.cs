/*
 * Command carrying an optional Code to validate, under the name "ValidateMfaCode"; Code defaults
 * to null.
 */
namespace BrabeZa.BrowserHelper.Handlers.Mfa;

public class ValidateMfaCodeCommand : IBrowserCommand
{
    public const string Name = "ValidateMfaCode";

    public ValidateMfaCodeCommand(string? code = null)
    {
        Code = code;
    }

    public string? Code { get; }
}
