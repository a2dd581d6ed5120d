/*
 * A stop request, tied through IReturn to StopReply, whose only JSON content is an access_token.
 */
using BrabeZa.Client.Engine.Dto.ServiceInfra;
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class StopArgs : IReturn<StopReply>
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }
}
