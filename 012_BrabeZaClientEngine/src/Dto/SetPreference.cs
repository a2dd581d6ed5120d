/*
 * Writes one preference. Key names it, Value is an object serialized by its runtime type, and Type
 * is a separate string sent alongside; nothing here checks that Type matches Value. The reply's
 * Success is false when its key is absent.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class SetPreferenceArgs : Args
    {
        public SetPreferenceArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("key", Required = Newtonsoft.Json.Required.Default)]
        public string Key { get; set; }

        [Newtonsoft.Json.JsonProperty("value", Required = Newtonsoft.Json.Required.Default)]
        public object Value { get; set; }

        [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.Default)]
        public string Type { get; set; }
    }

    public class SetPreferenceReply
    {
        public SetPreferenceReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("success", Required = Newtonsoft.Json.Required.Default)]
        public bool Success { get; set; }
    }
}
