/*
 * Holds preference settings with an access token, serialized by Newtonsoft.Json under snake_case
 * keys. Each setting property is paired with a boolean is_set_ property, so every value travels
 * with its own separate flag under a distinct key.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class __Preferences__duplicate
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("force_vpn_dns")]
        public bool ForceVpnDns { get; set; }
        [JsonProperty("is_set_force_vpn_dns")]
        public bool IsSetForceVpnDns { get; set; }
        [JsonProperty("preferred_protocol")]
        public string PreferredProtocol { get; set; }
        [JsonProperty("is_set_preferred_protocol")]
        public bool IsSetPreferredProtocol { get; set; }
        /// <summary>
        /// A plain int with no range enforced here.
        /// </summary>
        [JsonProperty("traffic_guard_level")]
        public int TrafficGuardLevel { get; set; }
        [JsonProperty("is_set_traffic_guard_level")]
        public bool IsSetTrafficGuardLevel { get; set; }
        /// <summary>
        /// Declared as int, unlike the boolean ForceVpnDns, so a number is carried under this key.
        /// </summary>
        [JsonProperty("allow_lan_through_traffic_guard")]
        public int AllowLANThroughTrafficGuard { get; set; }
        [JsonProperty("is_set_allow_lan_through_traffic_guard")]
        public bool IsSetAllowLANThroughTrafficGuard { get; set; }
    }
}
