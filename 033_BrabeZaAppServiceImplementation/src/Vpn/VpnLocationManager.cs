/*
 * Keeps the app-side view of VPN locations in step with the shared client adapter and raises
 * events when it changes. The constructor gets the client once from the client manager and
 * subscribes to its root and smart-location events, converting the client's objects to gRPC
 * objects before re-raising them. Recent locations are delegated to the recent-location manager,
 * favourites live in the adapter's Favourites collection, and the current location is held here.
 * Each mutating method raises the matching changed event with a freshly read list after it changes
 * the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Dip;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.RecentLocation;
using Microsoft.Extensions.Logging;
using Xc;
using Location = BrabeZa.AppService.Grpc.Location;
using VpnRoot = BrabeZa.AppService.Grpc.VpnRoot;

namespace BrabeZa.AppService.Implementation.Vpn
{
    /// <inheritdoc cref="IVpnLocationManager"/>
    public class VpnLocationManager : IVpnLocationManager
    {
        /// <summary>
        /// Obtained in the constructor, whose event subscriptions stay in place for this object's
        /// lifetime.
        /// </summary>
        private readonly IWindowsClientAdapter _clientAdapter;
        private readonly ILogger<VpnLocationManager> _logger;
        private readonly IDipService _dipService;
        private readonly IRecentLocationManager _recentLocationManager;
        /// <summary>
        /// Only written through the CurrentLocation setter, so every change goes through its
        /// equality check and event.
        /// </summary>
        private Place _currentLocation;

        public VpnLocationManager(
            ILogger<VpnLocationManager> logger,
            IXcClientManager xcClientManager,
            IDipService dipService,
            IRecentLocationManager recentLocationManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _dipService = dipService;
            _recentLocationManager = recentLocationManager;

            _clientAdapter = xcClientManager.GetClient();
            _clientAdapter.VpnRootChanged += ClientVpnRootChanged;
            // Forwards smart-location updates as gRPC Location objects. With no subscriber, the
            // whole invocation is skipped, including the conversion.
            _clientAdapter.SmartLocationChanged += (place) => { SmartLocationChanged?.Invoke(place.ToGrpcObject()); };
        }

        /// <inheritdoc />
        public event Action<VpnRoot> VpnRootChanged;

        /// <inheritdoc />
        public event Action<Place> CurrentLocationChanged;

        /// <inheritdoc />
        public event Action<IEnumerable<Place>> RecentLocationsChanged;

        /// <inheritdoc />
        public event Action<IEnumerable<Place>> FavoriteLocationsChanged;

        /// <inheritdoc />
        public event Action<Location> SmartLocationChanged;

        public Place CurrentLocation
        {
            get { return _currentLocation; }
            private set
            {
                // Equals(object, object) is true when both are null and otherwise uses the Place's
                // own Equals. Setting an equal value therefore neither logs nor raises the event.
                if (!Equals(_currentLocation, value))
                {
                    _logger.LogInformation("Current location changed");
                    _currentLocation = value;
                    CurrentLocationChanged?.Invoke(value);
                }
            }
        }

        /// <inheritdoc/>
        public VpnRoot GetVpnRoot()
        {
            var xcRoot = _clientAdapter.VpnRoot;
            // A null client root is passed on as null, not as an empty root.
            return xcRoot == null ? null : Converters.ToGrpcObject(xcRoot);
        }

        /// <inheritdoc/>
        public IEnumerable<Place> GetRecentLocations()
        {
            return _recentLocationManager.GetRecentLocations();
        }

        /// <inheritdoc/>
        public void AddRecentLocation(Place place)
        {
            _recentLocationManager.AddRecentLocations(place);

            // The event carries the list as re-read from the recent-location manager, not just the
            // place that was added.
            RecentLocationsChanged?.Invoke(GetRecentLocations());
        }

        /// <inheritdoc/>
        public void ClearRecentLocations()
        {
            _recentLocationManager.ClearRecentLocations();

            RecentLocationsChanged?.Invoke(GetRecentLocations());
        }

        /// <inheritdoc/>
        public IEnumerable<Place> GetFavoriteLocations()
        {
            // Favourites are resolved against the current VPN root by GetFavorites, then each is
            // converted to a gRPC Place.
            return GetFavorites()
                .Select(Converters.ToGrpcObject);
        }

        /// <inheritdoc/>
        public void SetFavoriteLocation(Place place, bool isFavorite)
        {
            // If the adapter lookup returns null, the favourites are left unchanged, but the
            // changed event is still raised.
            var xcPlace = _clientAdapter.GetPlace(place);

            _logger.LogInformation($"Changing favorite status of Place {xcPlace}, IsFavorite = {isFavorite}");

            var favorites = GetFavorites();
            if (xcPlace != null)
            {
                // An existing favourite with the same PlaceId is removed first. Setting true on an
                // existing favourite therefore replaces it instead of adding a second entry, and
                // setting false just removes it.
                var duplicateFavorite = favorites.FirstOrDefault(x => x.PlaceId == xcPlace.PlaceId);
                if (duplicateFavorite != null)
                {
                    _clientAdapter.Favourites.Remove(duplicateFavorite);
                }

                if (isFavorite)
                {
                    _clientAdapter.Favourites.Add(xcPlace);
                }
            }

            FavoriteLocationsChanged?.Invoke(GetFavoriteLocations());
        }

        /// <inheritdoc />
        public void ClearFavoriteLocations()
        {
            // GetFavorites returns a separate list, so removing from Favourites inside this loop
            // does not change the sequence being iterated.
            foreach (var favorite in GetFavorites())
            {
                _clientAdapter.Favourites.Remove(favorite);
            }

            FavoriteLocationsChanged?.Invoke(GetFavoriteLocations());
        }

        /// <inheritdoc/>
        public Location GetSmartLocation()
        {
            // With no smart location, an empty Location is returned instead of null.
            return _clientAdapter.SmartLocation != null
                ? _clientAdapter.SmartLocation.ToGrpcObject()
                : new Location();
        }

        /// <inheritdoc/>
        public IEnumerable<DipLocation> GetDipLocations()
            => _dipService.GetAllDipLocations();

        /// <inheritdoc/>
        public void SetCurrentLocation(Place place)
        {
            // The adapter enriches the incoming place before it is stored. The setter then decides
            // whether CurrentLocationChanged fires.
            var enrichedPlace = _clientAdapter.Enrich(place);
            CurrentLocation = enrichedPlace;
        }

        private void ClientVpnRootChanged(IVpnRoot xcRoot)
        {
            // xcRoot may be null; the counts then print as empty and the event is raised with
            // null.
            _logger.LogInformation($"VpnRoot Updated - Continents: {xcRoot?.Continents.Count}, " +
                                   $"Recommended Countries {xcRoot?.RecommendedCountries.Count}");

            VpnRootChanged?.Invoke(xcRoot?.ToGrpcObject());
        }

        private IReadOnlyCollection<IPlace> GetFavorites()
        {
            var favorites = new List<IPlace>();
            // Each place the adapter visits for the Favourites collection under the current root
            // is appended to the list, in visit order.
            _clientAdapter.IteratePlaces(
                _clientAdapter.Favourites,
                _clientAdapter.VpnRoot,
                -1,
                favorites.Add);

            return favorites;
        }
    }
}
