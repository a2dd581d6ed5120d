/*
 * Connect request and reply shapes. Location has no JsonProperty attribute, so it serializes under
 * its own property name, unlike the snake_case keys beside it.
 */
using BrabeZa.Client.Engine.Services;
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto {
    public class ConnectArgs : Args {
        [JsonProperty("is_auto_connect")]
        public bool IsAutoConnect { get; set; }

        public Services.Location Location { get; set; }
    }

    public class ConnectReply {

        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }

    }
}
