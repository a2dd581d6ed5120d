/*
 * An unsubscribe request naming an address and a protocol, declared through IReturn to return
 * SubscribeEventsReply. UnsubscribeEventReply adds an error message field to that reply.
 */
using BrabeZa.Client.Engine.Dto.ServiceInfra;
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class UnsubscribeEventArgs : IReturn<SubscribeEventsReply>
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("addr")]
        public string Addr { get; set; }
        [JsonProperty("protocol")]
        public string Protocol { get; set; }
    }

    /// <summary>
    /// It derives from SubscribeEventsReply, so it can be used wherever the request's declared
    /// reply type is expected.
    /// </summary>
    public class UnsubscribeEventReply : SubscribeEventsReply
    {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }
}
