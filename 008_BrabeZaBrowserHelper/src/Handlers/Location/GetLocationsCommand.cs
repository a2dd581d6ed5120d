/*
 * Command with no parameters, identified only by its name constant "GetLocations".
 */
namespace BrabeZa.BrowserHelper.Handlers.Location;

public class GetLocationsCommand : IBrowserCommand
{
    public const string Name = "GetLocations";
}
