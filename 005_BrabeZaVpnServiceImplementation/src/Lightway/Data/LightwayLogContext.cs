using System.Text.Json.Serialization;

namespace BrabeZa.VpnService.Implementation.Lightway.Data
{
    /// <summary>
    /// One JSON line from the lightway client, parsed by the stream processor. State and Reason
    /// matter for state_changed events, while Event names the kind of line.
    /// </summary>
    public class LightwayLogContext
    {
        /// <summary>
        /// Serialization occurs on <see cref="LightwayStreamProcessor.Process(System.IO.StreamReader)"/>
        /// CLI js the source of truth and though the backend should work with all the existing and new events provided by lightway's context, the
        /// state and reason coming from `state_changed` will have to be converted to an int to be compatible with other vpn clients since the coming from CLI are string
        /// </summary>
        [JsonPropertyName("state")]
        public LightwayState State { get; set; }

        /// <summary>
        /// Serialization occurs on <see cref="LightwayStreamProcessor.Process(System.IO.StreamReader)"/>
        /// CLI js the source of truth and though the backend should work with all the existing and new events provided by lightway's context, the
        /// state and reason coming from `state_changed` will have to be converted to an int to be compatible with other vpn clients since the coming from CLI are string
        /// </summary>
        [JsonPropertyName("reason")]
        public LightwayStateReason? Reason { get; set; }

        /// <summary>
        /// Kept as a plain string so that event names this code does not know still deserialize.
        /// </summary>
        [JsonPropertyName("event")]
        public string Event { get; set; }
    }
}
