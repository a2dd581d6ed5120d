/*
 * Location service contract. It exposes root, recent, recommended and full location lists and
 * tracks the selected and default location. It also runs speed tests reported through an
 * observable, and raises property-change and switched-back-to-automatic notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BrabeZa.Client.Engine.Services
{
    public interface ILocationsService : INotifyPropertyChanged
    {
        List<Location> RootLocations { get; }

        List<Location> RecentLocations { get; }

        IObservable<SpeedTestStatus> SpeedTestStatuses { get; }

        event EventHandler SwitchedBackToAutomatic;

        System.Collections.Generic.IEnumerable<Location> AllLocations { get; }

        System.Collections.Generic.IEnumerable<Location> AllUnfilteredLocations { get; }

        System.Collections.Generic.List<Location> RecommendedLocations { get; set; }

        /// <summary>
        /// Both parameters have defaults, so RunSpeedTest() passes a null region and false for
        /// recommendedOnly.
        /// </summary>
        void RunSpeedTest(string region = null, bool recommendedOnly = false);

        void StopSpeedTest();

        Task FavoriteLocationAsync(Location location, bool favorite);

        System.DateTime? GetLastSpeedTestStartTime();

        void UpdateRecentLocations(bool useProtocolFilter = true);

        Location DefaultLocation { get; }

        Location SelectedLocation { get; set; }
        void UpdateSmartLocation();

        void SetSelectedLocation(Location location);

        bool SafelyLoadLocations(Func<bool> loadWhen);
    }
}
