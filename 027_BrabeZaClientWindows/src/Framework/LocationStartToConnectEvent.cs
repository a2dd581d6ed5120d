/*
 * Event payload carrying a single Location, set once in the constructor and read-only afterwards.
 */
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.Framework
{
    public class LocationStartToConnectEvent
    {
        public LocationStartToConnectEvent(Location location)
        {
            Location = location;
        }

        public Location Location { get; private set; }
    }
}
