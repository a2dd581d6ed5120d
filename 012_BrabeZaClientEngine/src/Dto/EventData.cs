/*
 * Container for event payloads read with Newtonsoft.Json, with one property per payload type and
 * its JSON key fixed by JsonProperty. A key missing from the JSON leaves its property null, so a
 * reader checks the property it expects for null before use.
 */
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto
{
    public class EventData
    {
        /// <summary>
        /// The JSON key here is LatestAppData, not the property name. Deserialization binds by the
        /// attribute string, so renaming the property is harmless, while changing the string stops
        /// the property from being filled.
        /// </summary>
        [JsonProperty("LatestAppData")]
        public LatestAppData LatestAppChangedData { get; set; }

        [JsonProperty("AppUpdateChangedData")]
        public AppUpdateData AppUpdateChangedData { get; set; }

        [JsonProperty("NetworkChangedData")]
        public NetworkChangedData NetworkChangedData { get; set; }

        [JsonProperty("SubscriptionChangedData")]
        public Subscription SubscriptionChangedData { get; set; }

        [JsonProperty("ActivationProgessData")]
        public ActivationProgessData ActivationProgessData { get; set; }

        [JsonProperty("ConnectionProgressData")]
        public ConnectionProgressData ConnectionProgressData { get; set; }

        [JsonProperty("SelectedLocationChangedData")]
        public SelectedLocationChangedData SelectedLocationChangedData { get; set; }

        [JsonProperty("ServiceStateChangedData")]
        public ServiceStateChangedData ServiceStateChangedData { get; set; }

        [JsonProperty("SmartLocationChangedData")]
        public SmartLocationChangedData SmartLocationChangedData { get; set; }

        [JsonProperty("SpeedTestProgressData")]
        public SpeedTestProgressData SpeedTestProgressData { get; set; }

        [JsonProperty("WaitForNetworkReadyData")]
        public WaitForNetworkReadyData WaitForNetworkReadyData { get; set; }
    }
}
