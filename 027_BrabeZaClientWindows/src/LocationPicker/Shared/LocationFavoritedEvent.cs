using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
    /// <summary>
    /// Event invoked to refresh favorite list, all location, and search results when location favorited status change.
    /// </summary>
    public class LocationFavoritedEvent
    {
        /// <summary>
        /// Carries the location whose favourite status changed.
        /// </summary>
        public LocationFavoritedEvent(Location location)
        {
            Location = location;
        }

        public Location Location { get; set; }
    }
}
