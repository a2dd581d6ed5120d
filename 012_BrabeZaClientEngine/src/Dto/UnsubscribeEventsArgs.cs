/*
 * Unsubscribe arguments with the same addr and protocol keys as SubscribeEventsArgs, without
 * client_id.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class UnsubscribeEventsArgs : Args
    {
        [JsonProperty("addr")]
        public string Addr { get; set; }

        [JsonProperty("protocol")]
        public string Protocol { get; set; }
    }
}
