/*
 * Defines the engine-preference contract used by GetEnginePreferences and SetEnginePreferences,
 * plus the split-tunnelling settings nested inside it. Every setting except split_tunnel travels
 * with an is_set_ boolean companion. SplitTunneling and SplitTunnelingApplicationInfo override
 * Equals to compare by content: the mode first, then the use_vpn and no_vpn lists in order, with
 * each entry compared by name and fully resolved path. SplittunnelingModeEnumConverter is attached
 * to Mode; it turns a null or empty mode into none before any string is parsed as an enum name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// Each value and its is_set_ flag are separate properties, so assigning a value does not
    /// change its flag; callers fill both.
    /// </summary>
    public class Preferences
    {
        public Preferences()
        {
        }

        [Newtonsoft.Json.JsonProperty("force_optimize_network", Required = Required.Default)]
        public bool ForceOptimizeNetwork { get; set; }

        [Newtonsoft.Json.JsonProperty("is_set_force_optimize_network", Required = Required.Default)]
        public bool IsSetForceOptimizeNetwork { get; set; }

        /// <summary>
        /// The C# name Protocol differs from the "preferred_protocol" key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("preferred_protocol", Required = Required.Default)]
        public string Protocol { get; set; }

        [Newtonsoft.Json.JsonProperty("is_set_preferred_protocol", Required = Required.Default)]
        public bool IsSetProtocol { get; set; }

        /// <summary>
        /// TrafficGuardLevel is kept as a raw int, and no range check is done here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("traffic_guard_level", Required = Required.Default)]
        public int TrafficGuardLevel { get; set; }

        [Newtonsoft.Json.JsonProperty("is_set_traffic_guard_level", Required = Required.Default)]
        public bool IsSetTrafficGuardLevel { get; set; }

        [Newtonsoft.Json.JsonProperty("allow_lan_through_traffic_guard", Required = Required.Default)]
        public bool AllowLANThroughTrafficGuard { get; set; }

        [Newtonsoft.Json.JsonProperty("is_set_allow_lan_through_traffic_guard", Required = Required.Default)]
        public bool IsSetAllowLANThroughTrafficGuard { get; set; }

        [Newtonsoft.Json.JsonProperty("disable_ipv6", Required = Required.Default)]
        public bool DisableIpv6 { get; set; }

        [Newtonsoft.Json.JsonProperty("is_set_disable_ipv6", Required = Required.Default)]
        public bool IsSetDisableIpv6 { get; set; }

        /// <summary>
        /// SplitTunneling has no is_set_ companion, and it stays null when the key is absent rather
        /// than becoming an empty SplitTunneling.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("split_tunnel", Required = Required.Default)]
        public SplitTunneling SplitTunneling { get; set; }

        [Newtonsoft.Json.JsonProperty("lightway_cipher", Required = Required.Default)]
        public string LightwayCipher { get; set; }

        [Newtonsoft.Json.JsonProperty("is_set_lightway_cipher", Required = Required.Default)]
        public bool IsSetLightwayCipher { get; set; }
    }

    public class SplitTunneling
    {
        /// <summary>
        /// Both lists start empty, so a missing "no_vpn" or "use_vpn" key yields an empty list, not
        /// null. An explicit JSON null still replaces a list with null, which AppListsEqual
        /// handles. Under Newtonsoft.Json's default object creation handling, deserialized items
        /// are added to these existing lists.
        /// </summary>
        public SplitTunneling()
        {
            BlacklistedApps = new List<SplitTunnelingApplicationInfo>();
            WhitelistedApps = new List<SplitTunnelingApplicationInfo>();
        }

        /// <summary>
        /// Populate sets Mode to none when the "mode" key is missing; the converter handles the
        /// case where the key is present but null or empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("mode", DefaultValueHandling = DefaultValueHandling.Populate)]
        [JsonConverter(typeof(SplittunnelingModeEnumConverter))]
        [DefaultValue(SplitTunnelingSettings.none)]
        public SplitTunnelingSettings Mode { get; set; }

        /// <summary>
        /// The C# names say blacklisted and whitelisted while the keys are "no_vpn" and "use_vpn",
        /// so match by key when reading raw JSON.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("no_vpn", Required = Required.Default)]
        public List<SplitTunnelingApplicationInfo> BlacklistedApps { get; set; }

        [Newtonsoft.Json.JsonProperty("use_vpn", Required = Required.Default)]
        public List<SplitTunnelingApplicationInfo> WhitelistedApps { get; set; }

        /// <summary>
        /// Custom Equals to comapre object
        /// </summary>
        public override bool Equals(object obj)
        {
            // Requires an exact type match, so an instance of a derived class never equals a
            // SplitTunneling, even with the same content.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var splittunnel = obj as SplitTunneling;
            
            // Example: two objects with mode none and empty lists are equal. The same two apps
            // listed in swapped order are not, because the lists are compared position by
            // position.
            return splittunnel.Mode == Mode
                && AppListsEqual(splittunnel.WhitelistedApps, WhitelistedApps)
                && AppListsEqual(splittunnel.BlacklistedApps, BlacklistedApps);
        }

        private static bool AppListsEqual(List<SplitTunnelingApplicationInfo> first, List<SplitTunnelingApplicationInfo> second)
        {
            // Two null lists count as equal and exactly one null counts as unequal, so
            // SequenceEqual is never called on a null list.
            if (first == null || second == null)
            {
                return first == second;
            }

            // SequenceEqual uses the default equality comparer, which calls
            // SplitTunnelingApplicationInfo.Equals for each pair; the list lengths must match as
            // well.
            return first.SequenceEqual(second);
        }
    }

    public class SplitTunnelingApplicationInfo
    {
        private string _name;
        /// <summary>
        /// Holds the path as already normalized by the setter.
        /// </summary>
        private string _path;

        public SplitTunnelingApplicationInfo()
        {
        }

        [Newtonsoft.Json.JsonProperty("name", Required = Required.Default)]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("path", Required = Required.Default)]
        public string Path
        {
            get
            {
                // The path is normalized again on read. GetFullPath throws when _path is null or
                // empty, so Path must be assigned before it is read or compared.
                return System.IO.Path.GetFullPath(_path);
            }

            set
            {
                // Relative paths resolve against the process's current directory at assignment
                // time. For example, "app.exe" with current directory C:\Tools becomes
                // C:\Tools\app.exe, and "." and ".." segments are collapsed.
                _path = System.IO.Path.GetFullPath(value);
            }
        }

        /// <summary>
        /// Custom Equals to comapre object
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var applicationInfo = obj as SplitTunnelingApplicationInfo;
            // Uses plain string equality, so names and normalized paths must also match in letter
            // case. C:\Tools\.\app.exe and C:\Tools\app.exe are equal because both normalize to
            // the same path.
            return applicationInfo.Name == Name && applicationInfo.Path == Path;
        }
    }

    /// <summary>
    /// Reply for GetEnginePreferences
    /// </summary>
    public class GetEnginePreferencesReply
    {
        public GetEnginePreferencesReply()
        {
        }

        /// <summary>
        /// The key is written as "Preferences", the same key SetEnginePreferencesArgs uses, so one
        /// object shape goes both ways.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Preferences", Required = Required.Default)]
        public Preferences Preferences { get; set; }
    }

    /// <summary>
    /// Custom converter for Splittunnelingmode to ensure null values are treated as 'none'. 
    /// </summary>
    public class SplittunnelingModeEnumConverter : StringEnumConverter
    {
        /// <summary>
        /// Receives the raw token for "mode". reader.Value is null for a JSON null, and the ?.
        /// keeps the check from throwing.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (string.IsNullOrEmpty(reader.Value?.ToString()))
            {
                // Example: both "mode": null and "mode": "" give none, so neither value reaches
                // the base converter.
                return SplitTunnelingSettings.none;
            }

            // Any other value goes to StringEnumConverter, which matches a string to an enum
            // member name or reads a number.
            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }
}
