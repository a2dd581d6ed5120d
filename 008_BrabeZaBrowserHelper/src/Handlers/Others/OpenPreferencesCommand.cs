/*
 * Command with no parameters, identified only by its name constant "OpenPreferences".
 */
namespace BrabeZa.BrowserHelper.Handlers.Others;

public class OpenPreferencesCommand : IBrowserCommand
{
    public const string Name = "OpenPreferences";
}
