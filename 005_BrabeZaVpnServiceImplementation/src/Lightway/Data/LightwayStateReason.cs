/*
 * Reason values; the attribute routes JSON reading through LightwayStateReasonConverter.
 */
using System.Text.Json.Serialization;

namespace BrabeZa.VpnService.Implementation.Lightway.Data
{
    [JsonConverter(typeof(LightwayStateReasonConverter))]
    public enum LightwayStateReason
    {
        HE_SUCCESS = 0,
        ERROR = 1
    }
}
