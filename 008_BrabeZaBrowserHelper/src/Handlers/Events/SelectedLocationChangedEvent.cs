/*
 * Event that carries a CurrentLocation snapshot as Data and reports itself under the name
 * "SelectedLocationChanged".
 */
using BrabeZa.BrowserHelper.Services.Adapter.Locations;

namespace BrabeZa.BrowserHelper.Handlers.Events;

public class SelectedLocationChangedEvent : HelperEvent<CurrentLocation>
{
    public SelectedLocationChangedEvent(CurrentLocation data)
        : base(data)
    {
    }

    public override string Name => "SelectedLocationChanged";
}
