/*
 * Status reply carrying engine info, subscription data and two recent-connection lists, one of ids
 * and one of full locations. Any absent key leaves its property null.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class StatusReply
    {
        [JsonProperty("info")]
        public Info Info { get; set; }

        [JsonProperty("recent_connection_ids")]
        public System.Collections.Generic.IList<string> RecentConnectionIds { get; set; }

        [JsonProperty("recently_connected")]
        public System.Collections.Generic.IList<Location> RecentlyConnected { get; set; }

        [JsonProperty("subscription")]
        public Subscription Subscription { get; set; }
    }
}
