/*
 * Location state: a VpnRoot, a smart location and a current place, plus recent and favorite place
 * lists with add, set and clear calls. Each of these has a matching change event, while Dip
 * locations can only be read and have no event.
 */
using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnLocationManager
    {
        event Action<VpnRoot> VpnRootChanged;
        event Action<Place> CurrentLocationChanged;
        event Action<IEnumerable<Place>> RecentLocationsChanged;
        event Action<IEnumerable<Place>> FavoriteLocationsChanged;
        event Action<Location> SmartLocationChanged;

        Place CurrentLocation { get; }
        VpnRoot GetVpnRoot();
        Location GetSmartLocation();

        IEnumerable<Place> GetRecentLocations();
        void AddRecentLocation(Place place);
        void ClearRecentLocations();

        IEnumerable<Place> GetFavoriteLocations();
        void SetFavoriteLocation(Place place, bool isFavorite);
        void ClearFavoriteLocations();
        IEnumerable<DipLocation> GetDipLocations();
        void SetCurrentLocation(Place place);
    }
}
