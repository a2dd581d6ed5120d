/*
 * Holds the API environment settings, derives test mode from them, and builds a fixed
 * connection-status JSON text whose geo country comes from CountryOverride.
 */
namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class ApiEndpointOptions
    {
        public const string Robohydra = nameof(Robohydra);
        public const string Production = nameof(Production);
        public string Environment { get; set; } = Production;
        /// <summary>
        /// True only when Environment is not Production and ApiHost is non-empty, so Robohydra with
        /// no ApiHost is still false.
        /// </summary>
        public bool TestMode => Environment != Production && !string.IsNullOrEmpty(ApiHost);
        public string ApiHost { get; set; }
        public string CountryOverride { get; set; }
        public long RefreshInterval { get; set; }
        public string GenerateConnStatusOverride()
        {
            return $"{{\"__xvc__timestamps\": {{\"last_updated\": 1622011406}},\"cluster_name\": \"\",\"connected_to_vpn\": false,\"geo\": {{\"country\": \"{CountryOverride}\" }},\"ip\": \"203.0.113.10\"}}";
        }
    }
}
