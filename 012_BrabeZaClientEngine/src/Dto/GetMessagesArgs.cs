/*
 * A request for messages, tied through IReturn to GetMessagesReply, that serializes only an
 * access_token.
 */
using BrabeZa.Client.Engine.Dto.ServiceInfra;
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class GetMessagesArgs : IReturn<GetMessagesReply>
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }
}
