/*
 * Reply to a web sign-in request, carrying the returned token.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto {
    public class SendWebSignInRequestReply {
        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
