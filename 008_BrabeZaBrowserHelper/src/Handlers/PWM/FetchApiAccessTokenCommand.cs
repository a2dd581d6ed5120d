/*
 * Data-free command type whose Name constant holds the FetchAPIAccessToken command string.
 */
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.PWM;

public class FetchApiAccessTokenCommand : IBrowserCommand
{
    public const string Name = "FetchAPIAccessToken";
}
