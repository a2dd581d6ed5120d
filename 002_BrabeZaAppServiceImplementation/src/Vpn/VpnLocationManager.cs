/*
 * Keeps the recent and favourite place lists stored in the shared client adapter. It exposes those
 * lists, the VPN root, the smart location and the current location as gRPC objects. Reads rebuild
 * a list by iterating the adapter's collection against the current VpnRoot, and each list change
 * raises an event carrying the full refreshed list. Adapter events for the root, smart location
 * and activation are relayed after conversion, and an account that is neither Activated nor
 * Activating clears the root for subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public class VpnLocationManager : IVpnLocationManager
    {
        /// <summary>
        /// Most recents kept after a new place is added. Re-adding a place already in the list does
        /// not trim it.
        /// </summary>
        private const int RecentPlacesLimit = 3;

        private readonly IWindowsClientAdapter _clientAdapter;
        private readonly ILogger<VpnConnectionManager> _logger;

        /// <summary>
        /// Set only through SetCurrentLocation. Subscribers hear of a change only when the new
        /// value differs by Equals.
        /// </summary>
        private Place _currentLocation;

        public VpnLocationManager(
            ILogger<VpnConnectionManager> logger,
            IXcClientManager xcClientManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Handlers are attached once, here. The smart location handler converts each place
            // before relaying it.
            _clientAdapter = xcClientManager.GetClient();
            _clientAdapter.ActivationStateChanged += ClientActivationStateChanged;
            _clientAdapter.VpnRootChanged += ClientVpnRootChanged;
            _clientAdapter.SmartLocationChanged += place => { SmartLocationChanged?.Invoke(place.ToGrpcObject()); };
        }

        // ReSharper disable EventNeverSubscribedTo.Global
        public event Action<VpnRoot>? VpnRootChanged;
        public event Action<Place>? CurrentLocationChanged;
        public event Action<IEnumerable<Place>>? RecentLocationsChanged;
        public event Action<IEnumerable<Place>>? FavoriteLocationsChanged;
        public event Action<Location>? SmartLocationChanged;
        // ReSharper restore EventNeverSubscribedTo.Global

        // ReSharper disable once UnusedAutoPropertyAccessor.Local
        public Place? CurrentLocation
        {
            get => _currentLocation;
            private set
            {
                if (!Equals(_currentLocation, value))
                {
                    _logger.LogInformation("Current location changed");
                    _currentLocation = value;
                    CurrentLocationChanged?.Invoke(value);
                }
            }
        }

        public VpnRoot? GetVpnRoot()
        {
            var xcRoot = _clientAdapter.VpnRoot;
            return xcRoot?.ToGrpcObject();
        }

        public IEnumerable<Place> GetRecentLocations()
        {
            return GetRecents().Select(x => x.ToGrpcObject());
        }

        public void AddRecentLocation(Place place)
        {
            // Get appropriate IPlace object
            var xcPlace = SharedLibExtensions.GetPlace(_clientAdapter, place);

            // Check if there are more than limit
            var recentPlaces = new List<Xc.IPlace>();
            _clientAdapter.IteratePlaces(
                _clientAdapter.RecentPlaces,
                _clientAdapter.VpnRoot,
                -1,
                recentPlaces.Add);
            // Locations match by location Id and countries by country Id. Any other kind of place
            // never matches and is treated as new.
            var existingPlace = recentPlaces.FirstOrDefault(x =>
                xcPlace is Xc.ILocation xcLocation && x is Xc.ILocation existingLocation &&
                xcLocation.Id == existingLocation.Id
                || xcPlace is Xc.ICountry xcCountry && x is Xc.ICountry existingCountry &&
                xcCountry.Id == existingCountry.Id);

            // An existing entry is removed so that adding it back creates no duplicate and the
            // count does not grow.
            if (existingPlace != null)
            {
                _clientAdapter.RecentPlaces.Remove(existingPlace);
            }
            else
            {
                // Keeps the first two places in iteration order and removes the rest, so at most
                // three remain once the new place is added. For example, recents A, B, C plus a
                // new D removes C and leaves A, B and D.
                var older = recentPlaces.Skip(RecentPlacesLimit - 1);
                foreach (var x in older)
                {
                    _clientAdapter.RecentPlaces.Remove(x);
                }
            }

            // Add new place
            _clientAdapter.RecentPlaces.Add(xcPlace);
            // Subscribers receive the list read back from the adapter, not the local copy.
            RecentLocationsChanged?.Invoke(GetRecents().Select(x => x.ToGrpcObject()));
        }

        public void ClearRecentLocations()
        {
            // GetRecents returns a separate list, so removing from RecentPlaces inside the loop
            // does not alter the sequence being iterated.
            foreach (var x in GetRecents())
            {
                _clientAdapter.RecentPlaces.Remove(x);
            }

            RecentLocationsChanged?.Invoke(GetRecentLocations());
        }

        public IEnumerable<Place> GetFavoriteLocations()
        {
            return GetFavorites().Select(x => x.ToGrpcObject());
        }

        public void SetFavoriteLocation(Place place, bool isFavorite)
        {
            var xcPlace = SharedLibExtensions.GetPlace(_clientAdapter, place);
            _logger.LogInformation($"Changing favorite status of Place {xcPlace}, IsFavorite = {isFavorite}");

            // Remove duplicates based on id
            var existingFavorites = GetFavorites();
            // A place the adapter cannot resolve leaves the favourites untouched, though the event
            // below is still raised.
            if (xcPlace != null)
            {
                // Removing any entry with the same PlaceId first means setting true twice keeps a
                // single entry, and setting false removes it.
                var duplicate = existingFavorites.FirstOrDefault(x => x.PlaceId == xcPlace.PlaceId);
                if (duplicate != null)
                {
                    _clientAdapter.Favourites.Remove(duplicate);
                }

                if (isFavorite)
                {
                    _clientAdapter.Favourites.Add(xcPlace);
                }
            }

            FavoriteLocationsChanged?.Invoke(GetFavoriteLocations());
        }

        public void ClearFavoriteLocations()
        {
            foreach (var x in GetFavorites())
            {
                _clientAdapter.Favourites.Remove(x);
            }

            FavoriteLocationsChanged?.Invoke(GetFavoriteLocations());
        }

        public Location GetSmartLocation()
        {
            if (_clientAdapter.SmartLocation != null)
            {
                return _clientAdapter.SmartLocation.ToGrpcObject();
            }

            // Returns an empty Location rather than null when the adapter has no smart location.
            return new Location();
        }

        public void SetCurrentLocation(Place place)
        {
            var xcPlace = SharedLibExtensions.GetPlace(_clientAdapter, place);
            CurrentLocation = xcPlace.ToGrpcObject();
        }

        private void ClientVpnRootChanged(Xc.IVpnRoot xcRoot)
        {
            _logger.LogInformation(
                $"VpnRoot Updated - Continents: {xcRoot?.Continents.Count}, Recommended Countries {xcRoot?.RecommendedCountries.Count}");

            VpnRootChanged?.Invoke(xcRoot?.ToGrpcObject());
        }

        private void ClientActivationStateChanged(Xc.ActivationState state, Xc.Reason _)
        {
            // Any state other than Activated or Activating pushes a null root, so subscribers drop
            // the server data they hold.
            if (state is not Xc.ActivationState.Activated and not Xc.ActivationState.Activating)
            {
                _logger.LogInformation($"Clearing VPN information due to inactive account: {state}");
                ClientVpnRootChanged(null);
            }
        }

        private IReadOnlyCollection<Xc.IPlace> GetFavorites()
        {
            List<Xc.IPlace> items = new();
            _clientAdapter.IteratePlaces(_clientAdapter.Favourites, _clientAdapter.VpnRoot, -1, items.Add);
            return items;
        }

        private IReadOnlyCollection<Xc.IPlace> GetRecents()
        {
            List<Xc.IPlace> items = new();
            _clientAdapter.IteratePlaces(_clientAdapter.RecentPlaces, _clientAdapter.VpnRoot, -1, items.Add);
            return items;
        }
    }
}
