/*
 * Request and reply for connection history. Limit travels as "limit" and is 0 when left unset. The
 * reply keeps "history" untyped, so Newtonsoft.Json hands back a JObject or JArray for structured
 * data, which callers navigate by key.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class GetConnectionHistoryArgs : Args
    {
        public GetConnectionHistoryArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("limit", Required = Newtonsoft.Json.Required.Default)]
        public int Limit { get; set; }
    }

    public class GetConnectionHistoryReply
    {
        public GetConnectionHistoryReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("history", Required = Newtonsoft.Json.Required.Default)]
        public dynamic History { get; set; }
    }
}
