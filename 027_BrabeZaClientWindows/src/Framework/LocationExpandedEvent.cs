/*
 * Wraps one Engine.Services.Location as a message object; the constructor stores it, and the
 * property can still be replaced afterwards.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Framework
{
    public class LocationExpandedEvent
    {
        public LocationExpandedEvent(Engine.Services.Location location)
        {
            Location = location;
        }

        public Engine.Services.Location Location { get; set; }
    }
}
