/*
 * Looks up countries and locations in the adapter's VPN tree, which runs from continents to
 * countries to locations, and resolves or refreshes a gRPC Place against it. GetPlace requires
 * exactly one of a country or a location and returns the matching tree node. Enrich replaces the
 * Place's country or location with a fresh conversion of the matching node.
 */
using System;
using System.Linq;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public static class SharedLibExtensions
    {
        public static ICountry FindCountry(this IWindowsClientAdapter client, string id) =>
            client.VpnRoot.Continents.SelectMany(x => x.Countries).FirstOrDefault(x => x.Id == id);

        public static ILocation FindLocation(this IWindowsClientAdapter client, ulong id) =>
            client.VpnRoot.Continents.SelectMany(x => x.Countries).SelectMany(x => x.Locations).FirstOrDefault(x => x.Id == id);

        public static IPlace GetPlace(this IWindowsClientAdapter client, BrabeZa.AppService.Grpc.Place place)
        {
            // A DipLocation's inner location is used only when Location itself is null.
            var placeLocation = place.Location ?? place.DipLocation?.Location;

            // Both set or neither set throws, so exactly one of a country and a location must be
            // given.
            if ((place.Country == null && placeLocation == null) || (place.Country != null && placeLocation != null))
            {
                throw new ArgumentException("Please populate EITHER Country OR Location");
            }

            if (place.Country == null)
            {
                return client.FindLocation(placeLocation.Id);
            }

            return client.FindCountry(place.Country.Id);
        }

        public static BrabeZa.AppService.Grpc.Place Enrich(this IWindowsClientAdapter client, BrabeZa.AppService.Grpc.Place place)
        {
            // Country takes precedence over Location when both are set. The passed Place is
            // changed in place and returned, and a Place carrying only a DipLocation comes back
            // unchanged.
            if (place.Country != null)
            {
                place.Country = Converters.ToGrpcObject(client.FindCountry(place.Country.Id));
            }
            else if (place.Location != null)
            {
                place.Location = Converters.ToGrpcObject(client.FindLocation(place.Location.Id));
            }
            else if (place.DipLocation == null)
            {
                throw new ArgumentException("Missing any Location/DipLocation/Country");
            }

            return place;
        }
    }
}
