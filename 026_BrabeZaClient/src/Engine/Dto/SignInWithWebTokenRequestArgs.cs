/*
 * Sign-in request carrying an integer token hash under token_hash.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto {
    public class SignInWithWebTokenRequestArgs : Args {
        [JsonProperty("token_hash")]
        public int TokenHash { get; set; }
    }
}
