/*
 * Reads one preference by key. GetPreferenceArgs sends the key with the access token, and
 * GetPreferenceReply returns the value as a string alongside three error fields. All four reply
 * fields are strings, so a non-string value must be parsed by the caller. A null Value alone does
 * not show whether an error occurred, so check the error fields too.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class GetPreferenceArgs : Args
    {
        public GetPreferenceArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("key", Required = Newtonsoft.Json.Required.Default)]
        public string Key { get; set; }
    }

    public class GetPreferenceReply
    {
        public GetPreferenceReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("error", Required = Newtonsoft.Json.Required.Default)]
        public string Error { get; set; }

        [Newtonsoft.Json.JsonProperty("error_code", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorCode { get; set; }

        [Newtonsoft.Json.JsonProperty("error_message", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorMessage { get; set; }

        [Newtonsoft.Json.JsonProperty("value", Required = Newtonsoft.Json.Required.Default)]
        public string Value { get; set; }
    }
}
