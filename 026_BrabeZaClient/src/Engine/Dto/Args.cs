/*
 * Base request carrying an access token; Empty is one shared instance.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto {
    public class Args {
        public static readonly Args Empty = new Args();

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }
}
