/*
 * Request and reply shapes for activation, serialized by Newtonsoft.Json under snake_case keys.
 * The request also inherits the access_token field from Args, and both reply types carry only an
 * error message.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto {
    public class ActivateArgs : Args {
        [JsonProperty("activation_code")]
        public string ActivationCode { get; set; }

        [JsonProperty("email_address")]
        public string Email { get; set; }

        [JsonProperty("oem")]
        public string OEM { get; set; }

        [JsonProperty("web_sign_in_token")]
        public string WebSignInToken { get; set; }
    }

    public class ActivateReply {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }

    public class ActivationReply {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }
}
