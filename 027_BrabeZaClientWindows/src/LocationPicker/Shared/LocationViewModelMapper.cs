/*
 * Caches one LocationViewModel per location identity, so the same location maps to the same view
 * model across bindings until Reset clears the cache.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.X3.VPN.Locations;
using System.Collections.Concurrent;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
    public class LocationViewModelMapper : ILocationViewModelMapper
    {
        public LocationViewModelMapper(ILocationsService locationsService, IEventAggregator eventAggregator, IAppContext appContext)
        {
            _locationsService = locationsService;
            _eventAggregator = eventAggregator;
            _appContext = appContext;
        }

        public LocationViewModel GetViewModel(Location location)
        {
            if (location == null)
            {
                return null;
            }

            var id = GetId(location);

            // An existing entry for the id wins, and the new view model built here is then not
            // used. The favorite flag is refreshed on every call, including cache hits.
            var vm = Map.GetOrAdd(id, new LocationViewModel(location, _eventAggregator, _locationsService, _appContext));
            vm.SetIsFavorite(location.IsFavorite);

            return vm;
        }

        public void Reset()
        {
            Map.Clear();
        }

        /// <summary>
        /// Every AvramLocation shares the single key "Avram", a DipLocation is keyed by its Ip, and
        /// every other location by its Id.
        /// </summary>
        private string GetId(Location location)
        {
            if (location is AvramLocation)
            {
                return "Avram";
            }

            if (location is DipLocation dipLocation)
            {
                return dipLocation.Ip;
            }

            return location.Id;
        }

        private readonly ConcurrentDictionary<string, LocationViewModel> Map = new ConcurrentDictionary<string, LocationViewModel>();

        private readonly IEventAggregator _eventAggregator;
        private readonly IAppContext _appContext;
        private readonly ILocationsService _locationsService;
    }
}
