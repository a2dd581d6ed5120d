/*
 * Arguments for subscribing to engine events, sent as the addr, protocol and client_id JSON keys.
 */
namespace BrabeZa.Client.Engine.Dto
{
    using Newtonsoft.Json;

    public class SubscribeEventsArgs : Args
    {
        [JsonProperty("addr")]
        public string Addr { get; set; }

        [JsonProperty("protocol")]
        public string Protocol { get; set; }

        [JsonProperty("client_id")]
        public string ClientId { get; set; }
    }
}
