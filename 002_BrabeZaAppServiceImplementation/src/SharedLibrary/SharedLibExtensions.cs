/*
 * Extension methods that resolve a gRPC Place to a country or location in the client's VPN tree.
 * They flatten continents to countries to locations and return the first entry whose Id matches,
 * or null when none does.
 */
using System;
using System.Linq;
using BrabeZa.AppService.Grpc;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public static class SharedLibExtensions
    {
        public static IPlace FindCountry(this IWindowsClientAdapter client, string id)
        {
            return client
                .VpnRoot
                .Continents
                .SelectMany(x => x.Countries)
                .FirstOrDefault(x => x.Id == id);
        }

        public static IPlace FindLocation(this IWindowsClientAdapter client, ulong id)
        {
            return client
                .VpnRoot
                .Continents
                .SelectMany(x => x.Countries)
                .SelectMany(x => x.Locations)
                .FirstOrDefault(x => x.Id == id);
        }

        public static IPlace GetPlace(this IWindowsClientAdapter client, Place place)
        {
            // Exactly one of Country and Location must be set; setting both or neither throws
            // ArgumentException before any lookup.
            if (place.Country == null && place.Location == null || place.Country != null && place.Location != null)
                throw new ArgumentException("Please populate EITHER Country OR Location");

            IPlace p = place.Country != null
                ? client.FindCountry(id: place.Country.Id)
                : client.FindLocation(id: place.Location.Id);

            return p;
        }
    }
}
