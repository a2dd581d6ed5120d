/*
 * Extends Args with a Format string written to JSON under the key format.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class GetLogsArgs : Args
    {
        [JsonProperty("format")]
        public string Format { get; set; }
    }
}
