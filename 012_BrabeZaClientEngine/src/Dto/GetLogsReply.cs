/*
 * Reply that carries the GetLogs result as one "data" string, which is null if the key is absent.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class GetLogsReply
    {
        public GetLogsReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("data", Required = Newtonsoft.Json.Required.Default)]
        public string Data { get; set; }
    }
}
