/*
 * One application in a split tunnelling list, read from the lowercase JSON keys name and path.
 */
using System.Text.Json.Serialization;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public class SplitTunnelingApplicationInfo
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        
        [JsonPropertyName("path")]
        public string Path { get; set; }
    }
}
