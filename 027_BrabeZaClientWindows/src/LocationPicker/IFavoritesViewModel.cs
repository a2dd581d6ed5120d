/*
 * Screen contract for favorite locations: a replaceable observable list, a flag for whether any
 * exist, and a refresh that returns a bool.
 */
using Caliburn.Micro;

using BrabeZa.Client.Engine.Services;

using System.Collections.ObjectModel;


namespace BrabeZa.Client.Windows.LocationPicker
{
    public interface IFavoritesViewModel : IScreen, INotifyPropertyChangedEx
    {
        ObservableCollection<Location> FavoriteLocations { get; set; }

        bool HasFavoriteLocations { get; }

        bool RefreshFavoritedLocations();
    }
}
