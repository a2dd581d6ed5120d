/*
 * Caliburn.Micro screen contract exposing a read-only list of all locations, settable scroll
 * offsets, the name of a region being expanded and a method to reload the list.
 */
using Caliburn.Micro;

using BrabeZa.Client.Engine.Services;

using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.LocationPicker
{
    public interface IAllLocationsViewModel : IScreen, INotifyPropertyChangedEx
    {
        ReadOnlyCollection<Location> Locations { get; }

        double ScrollPosition { get; set; }

        double ScrollToPosition { get; set; }

        string ExpandingRegionName { get; set; }

        void RefreshAllLocations();
    }
}
