/*
 * Holds the Lightway client settings as a plain object. System.Text.Json attributes map each
 * property to a snake_case key, so serializing it yields the key names given in the attributes.
 */
using System.Text.Json.Serialization;

namespace BrabeZa.VpnService.Implementation.Lightway.Data
{
    public class LightwayConfig
    {
        [JsonPropertyName("server")]
        public string Server { get; set; }

        [JsonPropertyName("server_dn")]
        public string ServerDN { get; set; }

        [JsonPropertyName("port")]
        public int Port { get; set; }

        [JsonPropertyName("username")]
        public string Username { get; set; }

        [JsonPropertyName("password")]
        public string Password { get; set; }

        [JsonPropertyName("tun")]
        public string Tun { get; set; }

        [JsonPropertyName("padding_type")]
        public string PaddingType { get; set; }

        /// <summary>
        /// KeepAlive and the two timeouts below are nullable, so an unset value stays distinct from
        /// zero; with default serializer options an unset value is written as a JSON null.
        /// </summary>
        [JsonPropertyName("keepalive")]
        public int? KeepAlive { get; set; }

        [JsonPropertyName("keepalive_timeout")]
        public int? KeepAliveTimeout { get; set; }

        [JsonPropertyName("initial_packet_timeout")]
        public int? InitialPacketTimeout { get; set; }

        [JsonPropertyName("cipher")]
        public string Cipher { get; set; }

        [JsonPropertyName("add_lan_routes")]
        public bool AddLanRoutes { get; set; }

        /// <summary>
        /// JsonIgnore keeps Description, and ObfsMethodName further down, out of the JSON in both
        /// directions, so both exist only in memory.
        /// </summary>
        [JsonIgnore]
        public string Description { get; set; }

        [JsonPropertyName("protocol")]
        public string Protocol { get; set; }

        [JsonPropertyName("fm_server")]
        public string FmServer { get; set; }

        [JsonPropertyName("fm_input")]
        public string FmInput { get; set; }

        [JsonIgnore]
        public string ObfsMethodName { get; set; }
    }
}
