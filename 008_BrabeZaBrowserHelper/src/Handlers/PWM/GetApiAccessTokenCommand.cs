/*
 * Data-free command type whose Name constant holds the GetAPIAccessToken command string.
 */
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.PWM;

public class GetApiAccessTokenCommand : IBrowserCommand
{
	public const string Name = "GetAPIAccessToken";
}
