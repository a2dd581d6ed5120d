/*
 * Defines the JSON shapes that Newtonsoft.Json maps to and from snake_case keys: a location record
 * with place, flags, timestamps and speed figures, a reply that wraps a Preferences object, and a
 * per-location measurement result. The JsonProperty strings, not the C# property names, decide
 * which keys bind, so changing one changes the wire format.
 */
using AustinHarris.JsonRpc;
using Newtonsoft.Json;
using System;

namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// Location record whose latency, download speed and speed index sit beside its place fields.
    /// </summary>
    class __Location__unused
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sort_order")]
        public int SortOrder { get; set; }

        [JsonProperty("icon_id")]
        public int IconId { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("favorite")]
        public bool Favorite { get; set; }

        [JsonProperty("recommended")]
        public bool Recommended { get; set; }

        /// <summary>
        /// DateTime fields get DateTime.MinValue when the key is missing from the JSON.
        /// </summary>
        [JsonProperty("update_time")]
        public DateTime UpdateTime { get; set; }

        [JsonProperty("last_connected_time")]
        public DateTime LastConnectedTime { get; set; }

        /// <summary>
        /// Protocols binds as one string, not as a list.
        /// </summary>
        [JsonProperty("protocols")]
        public string Protocols { get; set; }

        [JsonProperty("speed_index")]
        public int SpeedIndex { get; set; }

        [JsonProperty("latency")]
        public double Latency { get; set; }

        [JsonProperty("download_speed")]
        public double DownloadSpeed { get; set; }
    }

    /// <summary>
    /// If the JSON has no "preferences" key, Preferences stays null.
    /// </summary>
    public class GetPreferencesReply
    {
        [JsonProperty("preferences")]
        public Preferences Preferences { get; set; }
    }

    class __Result__unused
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Location is a plain string, not a nested location object.
        /// </summary>
        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("time")]
        public DateTime Time { get; set; }

        [JsonProperty("latency")]
        public double Latency { get; set; }

        [JsonProperty("download_speed")]
        public double DownloadSpeed { get; set; }

        /// <summary>
        /// SpeedIndex is an int here, while ILocation exposes it as a double.
        /// </summary>
        [JsonProperty("speed_index")]
        public int SpeedIndex { get; set; }
    }
}
