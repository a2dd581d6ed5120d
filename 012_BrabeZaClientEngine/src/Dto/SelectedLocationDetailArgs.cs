/*
 * Location name plus country and smart-location flags, written to snake_case JSON keys. Unlike
 * GetLogsArgs, it does not extend Args.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class SelectedLocationDetailArgs
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("is_country")]
        public bool IsCountry { get; set; }

        [JsonProperty("is_smart_location")]
        public bool IsSmartLocation { get; set; }
    }
}
