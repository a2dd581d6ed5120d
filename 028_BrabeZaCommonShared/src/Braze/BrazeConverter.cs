using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrabeZa.Common.Shared.Braze {
    public static class BrazeConverter {
        public const string UptimeKey = "uptime";
        public static readonly TimeSpan DefaultUptime = TimeSpan.FromSeconds(10);

        /// <summary>
        /// How long an in-app message stays shown: the card's "uptime" extra in seconds, else
        /// <see cref="DefaultUptime"/>.
        /// </summary>
        public static TimeSpan GetUptimeInSeconds(ContentCard card) {
            if (card != null && card.Extras.TryGetValue(UptimeKey, out var value)
                && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds > 0) {
                return TimeSpan.FromSeconds(seconds);
            }

            return DefaultUptime;
        }

        /// <summary>
        /// Event properties as the string map the gRPC request carries (null values become "").
        /// </summary>
        public static IDictionary<string, string> ToGrpcDictionary(IDictionary<string, object> properties) {
            return (properties ?? new Dictionary<string, object>())
                .ToDictionary(x => x.Key, x => Convert.ToString(x.Value, CultureInfo.InvariantCulture) ?? string.Empty);
        }
    }
}
