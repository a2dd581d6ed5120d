/*
 * Data-free command type whose Name constant holds the GetPreferences command string.
 */
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.Prefs;

public class GetPreferencesCommand : IBrowserCommand
{
    public const string Name = "GetPreferences";
}
