/*
 * Holds the API endpoint settings and builds a fixed connection-status JSON string whose only
 * variable part is the geo country taken from CountryOverride.
 */
namespace BrabeZa.AppService.Implementation.SharedLibrary
{
	public class ApiEndpointOptions
	{
		public const string Key = "SharedLibrary";
		public const string Robohydra = "Robohydra";
		public const string Production = "Production";
		public const string Staging = "Staging";

		public string ApiHost { get; set; }

		public string Environment { get; set; } = Production;

		public string CountryOverride { get; set; }

		/// <summary>
		/// True only when Environment differs from Production and ApiHost is non-empty, so the
		/// default Environment keeps this false.
		/// </summary>
		public bool TestMode => Environment != Production && !string.IsNullOrEmpty(ApiHost);

		public long RefreshInterval { get; set; } 

		public string GenerateConnStatusOverride()
		{
			return "{" +
					"\"__xvc__timestamps\": {\"last_updated\": 1622011406}," +
					"\"cluster_name\": \"\"," +
					"\"connected_to_vpn\": false," +
					$"\"geo\": {{\"country\": \"{CountryOverride}\" }}," +
					"\"ip\": \"203.0.113.10\"" +
					"}";
		}
	}
}
