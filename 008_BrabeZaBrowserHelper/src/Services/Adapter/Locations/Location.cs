/*
 * Holds location data in immutable form. Location is a single entry with its id, place names,
 * supported protocols and address. LocationData groups the full list of locations with the ids of
 * recent and recommended locations and an optional smart-location id. Both classes only store what
 * their constructors receive and do no checking or lookup between the ids and the list.
 */
using BrabeZa.BrowserHelper.Services.Adapter.Prefs;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrabeZa.BrowserHelper.Services.Adapter.Locations
{
    public class Location
    {
        public Location(
            ulong id,
            string name,
            string region,
            string country,
            string countryCode,
            bool recommended,
            VpnProtocol protocols,
            bool isDip,
            string ip)
        {
            Id = id;
            Name = name;
            Region = region;
            Country = country;
            CountryCode = countryCode;
            Recommended = recommended;
            Protocols = protocols;
            IsDip = isDip;
            IP = ip;
        }

        public ulong Id { get; }
        public string Name { get; }
        public string Region { get; }
        public string Country { get; }
        public string CountryCode { get; }

        /// <summary>
        /// Newtonsoft.Json leaves this property out when a Location is serialized, so the JSON
        /// carries every property except Recommended.
        /// </summary>
        [JsonIgnore]
        public bool Recommended { get; }
        public VpnProtocol Protocols { get; }
        public bool IsDip { get; }
        public string IP { get; }
    }

    public class LocationData
    {
        /// <summary>
        /// References are stored as given and nothing is copied, so later changes to the passed
        /// recentLocationsIds array show through RecentLocationsIds.
        /// </summary>
        public LocationData(
            IReadOnlyCollection<Location> locations,
            ulong[] recentLocationsIds,
            IReadOnlyCollection<ulong> recommendedLocationIds,
            ulong? smartLocationId)
        {
            Locations = locations;
            RecentLocationsIds = recentLocationsIds;
            RecommendedLocationIds = recommendedLocationIds;
            SmartLocationId = smartLocationId;
        }

        public IReadOnlyCollection<Location> Locations { get; }
        public IReadOnlyCollection<ulong> RecentLocationsIds { get; }
        public IReadOnlyCollection<ulong> RecommendedLocationIds { get; }
        /// <summary>
        /// Nullable: callers must check HasValue before reading the id.
        /// </summary>
        public ulong? SmartLocationId { get; }
    }
}
