/*
 * Stop reply with a single success flag; an absent key reads as false.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class StopReply
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
