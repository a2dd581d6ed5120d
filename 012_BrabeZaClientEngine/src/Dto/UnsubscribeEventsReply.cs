/*
 * Unsubscribe reply carrying only an error_message string, which is null when absent.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class UnsubscribeEventsReply
    {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }
}
