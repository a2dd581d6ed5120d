/*
 * Message carrying a single Location, which the constructor sets and which stays writable
 * afterwards.
 */
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker
{
    public class LocationFavoritedEvent
    {
        public LocationFavoritedEvent(Location location)
        {
            Location = location;
        }

        public Location Location { get; set; }
    }
}
