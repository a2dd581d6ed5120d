/*
 * Carries the app version and platform, serialized to JSON under the lowercase keys "version" and
 * "platform".
 */
using Newtonsoft.Json;

namespace BrabeZa.AppService.Implementation.Logging
{

    public record ReportMetadata(
        [property: JsonProperty("version")]
        string Version,
        [property: JsonProperty("platform")]
        string Platform);
}
