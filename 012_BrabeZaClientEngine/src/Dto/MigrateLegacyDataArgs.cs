/*
 * Holds an access token, an activation code and recent location names as snake_case JSON fields,
 * and declares MigrateLegacyDataReply as its reply type through IReturn.
 */
using BrabeZa.Client.Engine.Dto.ServiceInfra;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrabeZa.Client.Engine.Dto
{
	public class MigrateLegacyDataArgs : IReturn<MigrateLegacyDataReply>
	{
		[JsonProperty("access_token")]
		public string AccessToken { get; set; }
		[JsonProperty("activation_code")] 
		public string ActivationCode { get; set; }
		
		[JsonProperty("recent_locations_names")]
		public IList<string> RecentLocationsNames { get; set; }
	}
}
