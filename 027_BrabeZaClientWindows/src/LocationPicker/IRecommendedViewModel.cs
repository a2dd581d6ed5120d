/*
 * Screen contract for suggested locations: observable recent and recommended lists, a read-only
 * smart-location collection, and methods that refresh those lists, update dedicated-IP locations
 * and hide a hint.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;

using System.Collections.ObjectModel;

namespace BrabeZa.Client.Windows.LocationPicker
{
    public interface IRecommendedViewModel : IScreen, INotifyPropertyChangedEx
    {
        ObservableCollection<Location> RecentLocations { get; set; }

        ObservableCollection<Location> Recommendations { get; set; }

        ReadOnlyCollection<Location> SmartLocation { get;  }

        void UpdateSmartLocationonUI();

        void RefreshRecentLocations();

        void RefreshRecommendedLocations();

        void UpdateDedicatedIpLocations();

        void HideHint();
    }
}
