/*
 * Message carrying one country Location through a settable property.
 */
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker
{
    public class ShowClustersOfTheCountryEvent
    {
        public Location Country { get; set; }     
    }
}
