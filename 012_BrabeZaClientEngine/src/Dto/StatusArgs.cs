/*
 * Status request arguments extending Args with a recent_connections JSON flag.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class StatusArgs : Args
    {
        [JsonProperty("recent_connections")]
        public bool RecentConnections { get; set; }
    }
}
