using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    /// <summary>
    /// Maps the older engine's mode strings case-insensitively, "internet" to Internet and "vpn" to
    /// Vpn; "none", "unavailable", null or unknown strings give Disabled.
    /// </summary>
    public class SplitTunnelingSettingsJsonConverter : JsonConverter<SplitTunnelingSettings>
    {
        public override SplitTunnelingSettings Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string value = reader.GetString()?.ToLower();
            return value switch
            {
                "disabled" => SplitTunnelingSettings.Disabled,
                "vpn" => SplitTunnelingSettings.Vpn,
                "unavailable" => SplitTunnelingSettings.Disabled,
                "internet" => SplitTunnelingSettings.Internet,
                "none" => SplitTunnelingSettings.Disabled,
                _ => SplitTunnelingSettings.Disabled
            };
        }

        /// <summary>
        /// Read-only: these settings are only ever parsed, never written.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, SplitTunnelingSettings value, JsonSerializerOptions options)
        {
            throw new NotSupportedException();
        }
    }
}
