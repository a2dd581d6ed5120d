/*
 * Arguments for a speed test: an algorithm name, a max download count that is 0 unless set, an
 * optional location id or region, and a recommended_only flag, plus the inherited token.
 * RunSpeedTestReply carries a single error_message string, which is null when absent. No field
 * here is required or validated, so an args object left unset sends nulls, 0 and false.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class RunSpeedTestArgs : Args
    {
        public RunSpeedTestArgs()
        {
        }

        [Newtonsoft.Json.JsonProperty("algorithm", Required = Newtonsoft.Json.Required.Default)]
        public string Algorithm { get; set; }

        [Newtonsoft.Json.JsonProperty("max_downloads", Required = Newtonsoft.Json.Required.Default)]
        public int MaxDownloads { get; set; }

        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("region", Required = Newtonsoft.Json.Required.Default)]
        public string Region { get; set; }

        [Newtonsoft.Json.JsonProperty("recommended_only", Required = Newtonsoft.Json.Required.Default)]
        public bool RecommendedOnly { get; set; }
    }

    public class RunSpeedTestReply
    {
        public RunSpeedTestReply()
        {
        }

        [Newtonsoft.Json.JsonProperty("error_message", Required = Newtonsoft.Json.Required.Default)]
        public string ErrorMessage { get; set; }
    }
}
