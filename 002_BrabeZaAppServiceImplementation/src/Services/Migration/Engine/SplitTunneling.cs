/*
 * Describes the saved split-tunneling block, whose JSON uses the snake_case keys given in the
 * attributes, plus a converter that reads the mode from a string. EngineConverter uses only the
 * mode.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public class SplitTunneling
    {
        [JsonPropertyName("mode")]
        public SplitTunnelingSettings Mode { get; set; }

        [JsonPropertyName("no_vpn")]
        public List<SplitTunnelingApplicationInfo> BlacklistedApps { get; set; }
        
        [JsonPropertyName("use_vpn")]
        public List<SplitTunnelingApplicationInfo> WhitelistedApps { get; set; }
    }

    public class SplitTunnelingApplicationInfo
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("path")]
        public string Path { get; set; }
    }

    public class SplitTunnelingSettingsJsonConverter : JsonConverter<SplitTunnelingSettings>
    {
        public override SplitTunnelingSettings Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            // The match is made on the lowercased text, so "VPN" and "vpn" both give Vpn. A JSON
            // null or any unlisted string gives None, and a non-string token makes GetString
            // throw.
            return reader.GetString()?.ToLower() switch
            {
                "disabled" => SplitTunnelingSettings.Disabled,
                "internet" => SplitTunnelingSettings.Internet,
                "unavailable" => SplitTunnelingSettings.Unavailable,
                "vpn" => SplitTunnelingSettings.Vpn,
                _ => SplitTunnelingSettings.None,
            };
        }

        public override void Write(Utf8JsonWriter writer, SplitTunnelingSettings value, JsonSerializerOptions options)
        {
            // This converter only reads, so serializing a SplitTunnelingSettings value with it
            // throws.
            throw new System.NotSupportedException();
        }
    }
}
