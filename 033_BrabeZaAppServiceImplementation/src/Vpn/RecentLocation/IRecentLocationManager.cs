/*
 * Declares reading, adding to and clearing the list of recently used places.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Vpn.RecentLocation
{
    public interface IRecentLocationManager
    {
        IEnumerable<Place> GetRecentLocations();

        void AddRecentLocations(Place place);

        void ClearRecentLocations();
    }
}
