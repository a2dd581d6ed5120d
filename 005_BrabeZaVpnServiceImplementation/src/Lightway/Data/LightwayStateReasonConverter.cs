/*
 * Converts the string reason in CLI JSON into a nullable enum and supports reading only.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BrabeZa.VpnService.Implementation.Lightway.Data
{
    public class LightwayStateReasonConverter : JsonConverter<LightwayStateReason?>
    {
        public override LightwayStateReason? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var reason = reader.GetString();
            // "" or null gives null, "HE_SUCCESS" gives HE_SUCCESS, and any other unparsed name,
            // such as "FOO", collapses to ERROR.
            return string.IsNullOrEmpty(reason) ? null : (Enum.TryParse(reason, out LightwayStateReason result) ? result : LightwayStateReason.ERROR);
        }

        public override void Write(Utf8JsonWriter writer, LightwayStateReason? value, JsonSerializerOptions options)
        {
            // Serializing a reason throws.
            throw new NotSupportedException();
        }
    }
}
