/*
 * Defines the contracts for listing locations and for a reply holding a single location.
 * GetLocationsArgs chooses which extra sections to include and passes its filter, group and sort
 * strings through unchanged. GetLocationsReply returns the main list plus those optional sections,
 * and GetLocationReply wraps one Location. Location is shared by the main list, RecentConnections,
 * DefaultLocation and GetLocationReply, so changing it changes all of them. Every key is optional:
 * absent lists and objects stay null, and absent numbers, flags and times stay at their defaults.
 */
namespace BrabeZa.Client.Engine.Dto
{
    using System;
    using System.Collections.Generic;

    public class Location
    {
        public Location()
        {
        }

        /// <summary>
        /// Id is a string while SortOrder and IconId are ints.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default)]
        public string Name { get; set; }

        /// <summary>
        /// SortOrder arrives exactly as sent, nothing here sorts by it, and a missing key reads as
        /// 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sort_order", Required = Newtonsoft.Json.Required.Default)]
        public int SortOrder { get; set; }

        [Newtonsoft.Json.JsonProperty("icon_id", Required = Newtonsoft.Json.Required.Default)]
        public int IconId { get; set; }

        /// <summary>
        /// Icon is a string and IconId an int, and the two are carried independently of each other.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("icon", Required = Newtonsoft.Json.Required.Default)]
        public string Icon { get; set; }

        [Newtonsoft.Json.JsonProperty("region", Required = Newtonsoft.Json.Required.Default)]
        public string Region { get; set; }

        [Newtonsoft.Json.JsonProperty("country", Required = Newtonsoft.Json.Required.Default)]
        public string Country { get; set; }

        [Newtonsoft.Json.JsonProperty("country_code", Required = Newtonsoft.Json.Required.Default)]
        public string CountryCode { get; set; }

        [Newtonsoft.Json.JsonProperty("city", Required = Newtonsoft.Json.Required.Default)]
        public string City { get; set; }

        [Newtonsoft.Json.JsonProperty("favorite", Required = Newtonsoft.Json.Required.Default)]
        public bool Favorite { get; set; }

        [Newtonsoft.Json.JsonProperty("recommended", Required = Newtonsoft.Json.Required.Default)]
        public bool Recommended { get; set; }

        /// <summary>
        /// Both timestamps read as DateTime.MinValue when absent, so test for that before showing a
        /// time.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("update_time", Required = Newtonsoft.Json.Required.Default)]
        public DateTime UpdateTime { get; set; }

        [Newtonsoft.Json.JsonProperty("last_connected_time", Required = Newtonsoft.Json.Required.Default)]
        public DateTime LastConnectedTime { get; set; }

        /// <summary>
        /// Protocols is a single string, not a list, so any splitting is left to the caller.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("protocols", Required = Newtonsoft.Json.Required.Default)]
        public string Protocols { get; set; }

        [Newtonsoft.Json.JsonProperty("speed_index", Required = Newtonsoft.Json.Required.Default)]
        public int SpeedIndex { get; set; }

        [Newtonsoft.Json.JsonProperty("latency", Required = Newtonsoft.Json.Required.Default)]
        public double Latency { get; set; }

        [Newtonsoft.Json.JsonProperty("download_speed", Required = Newtonsoft.Json.Required.Default)]
        public double DownloadSpeed { get; set; }
    }

    public class GetLocationReply
    {
        public GetLocationReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("location", Required = Newtonsoft.Json.Required.Default)]
        public Location Location { get; set; }
    }

    public class GetLocationsArgs : Args
    {
        public GetLocationsArgs()
        {
        }

        /// <summary>
        /// Each Include flag is false unless set, and false is the value that gets serialized.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("include_best_location", Required = Newtonsoft.Json.Required.Default)]
        public bool IncludeBestLocation { get; set; }

        [Newtonsoft.Json.JsonProperty("include_last_connected", Required = Newtonsoft.Json.Required.Default)]
        public bool IncludeLastConnected { get; set; }

        [Newtonsoft.Json.JsonProperty("include_recent_connections", Required = Newtonsoft.Json.Required.Default)]
        public bool IncludeRecentConnections { get; set; }

        [Newtonsoft.Json.JsonProperty("include_default_location", Required = Newtonsoft.Json.Required.Default)]
        public bool IncludeDefaultLocation { get; set; }

        /// <summary>
        /// FilterBy, GroupBy and SortBy are free-form strings sent as is; unset values are written
        /// as JSON null under default settings.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("filter_by", Required = Newtonsoft.Json.Required.Default)]
        public string FilterBy { get; set; }

        [Newtonsoft.Json.JsonProperty("group_by", Required = Newtonsoft.Json.Required.Default)]
        public string GroupBy { get; set; }

        [Newtonsoft.Json.JsonProperty("sort_by", Required = Newtonsoft.Json.Required.Default)]
        public string SortBy { get; set; }
    }

    public class GetLocationsReply
    {
        public GetLocationsReply()
        {
        }

        /// <summary>
        /// Declared as IList so Newtonsoft.Json builds a List&lt;Location&gt;; the list is null
        /// when the key is absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("locations", Required = Newtonsoft.Json.Required.Default)]
        public IList<Location> Locations { get; set; }

        /// <summary>
        /// BestLocationId and the id lists hold plain strings, the same type as Location.Id.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("best_location_id", Required = Newtonsoft.Json.Required.Default)]
        public string BestLocationId { get; set; }

        [Newtonsoft.Json.JsonProperty("recent_locations_ids", Required = Newtonsoft.Json.Required.Default)]
        public IList<string> RecentLocationsIds { get; set; }

        [Newtonsoft.Json.JsonProperty("recommended_location_ids", Required = Newtonsoft.Json.Required.Default)]
        public IList<string> RecommendedLocationIds { get; set; }

        /// <summary>
        /// RecentConnections holds full Location objects, unlike RecentLocationsIds, which holds
        /// only ids.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("recent_connections", Required = Newtonsoft.Json.Required.Default)]
        public IList<Location> RecentConnections { get; set; }

        /// <summary>
        /// The items are untyped, so each group arrives as a Newtonsoft.Json token object that
        /// callers navigate by key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("grouped_locations", Required = Newtonsoft.Json.Required.Default)]
        public IList<dynamic> GroupedLocations { get; set; }

        /// <summary>
        /// DefaultLocation is null when the reply has no "default_location" key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("default_location", Required = Newtonsoft.Json.Required.Default)]
        public Location DefaultLocation { get; set; }
    }
}
