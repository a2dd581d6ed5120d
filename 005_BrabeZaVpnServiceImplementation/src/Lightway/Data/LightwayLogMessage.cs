/*
 * Models one JSON log line from the Lightway process, with time, level, message, optional traffic
 * counters and optional context each bound to a JSON key. The stream processor deserializes a line
 * into this type, then fills in ParsedTime itself.
 */
using System;
using System.Text.Json.Serialization;

namespace BrabeZa.VpnService.Implementation.Lightway.Data
{
    public class LightwayLogMessage
    {
        /// <summary>
        /// Has no JSON name attribute; the stream processor sets it by running DateTime.TryParse on
        /// Time and leaves it null when parsing fails.
        /// </summary>
        public DateTime? ParsedTime { get; set; }

        [JsonPropertyName("time")]
        public string Time { get; set; }

        [JsonPropertyName("log_level")]
        public string LogLevel { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        /// <summary>
        /// Stays null when the line has no traffic_stats key.
        /// </summary>
        [JsonPropertyName("traffic_stats")]
        public TrafficStatistics TrafficStatistics { get; set; }

        [JsonPropertyName("context")]
        public LightwayLogContext Context { get; set; }
    }

    /// <summary>
    /// Byte counters are long, so large totals do not overflow as they would in an int.
    /// </summary>
    public class TrafficStatistics
    {
        [JsonPropertyName("inside_received_success_bytes")]
        public long InsideReceivedSuccessBytes { get; set; }

        [JsonPropertyName("inside_received_error_bytes")]
        public long InsideReceivedErrorBytes { get; set; }

        [JsonPropertyName("inside_sent_success_bytes")]
        public long InsideSentSuccessBytes { get; set; }

        [JsonPropertyName("outside_received_success_bytes")]
        public long OutsideReceivedSuccessBytes { get; set; }

        [JsonPropertyName("outside_sent_success_bytes")]
        public long OutsideSentSuccessBytes { get; set; }

        /// <summary>
        /// Produces name and value pairs, for example "InsideReceivedSuccessBytes: 10,
        /// InsideReceivedErrorBytes: 0, ...".
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(InsideReceivedSuccessBytes)}: {InsideReceivedSuccessBytes}, {nameof(InsideReceivedErrorBytes)}: {InsideReceivedErrorBytes}, {nameof(InsideSentSuccessBytes)}: {InsideSentSuccessBytes}, {nameof(OutsideReceivedSuccessBytes)}: {OutsideReceivedSuccessBytes}, {nameof(OutsideSentSuccessBytes)}: {OutsideSentSuccessBytes}";
        }
    }
}
