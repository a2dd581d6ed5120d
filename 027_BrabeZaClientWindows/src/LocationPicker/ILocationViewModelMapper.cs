/*
 * Contract that turns a Location into a LocationViewModel and offers a parameterless Reset.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.X3.VPN.Locations;

namespace BrabeZa.Client.Windows.LocationPicker
{
    public interface ILocationViewModelMapper
    {
        LocationViewModel GetViewModel(Location location);

        void Reset();
    }
}
