/*
 * Describes engine events read from JSON. Each Event has an id, a name, a time and an EventData
 * payload. EventData holds one slot per kind of payload, keyed by a PascalCase type name rather
 * than snake_case. A slot whose key is absent from the incoming JSON stays null, so readers pick
 * the slot that matches the event and must expect the others to be null.
 */
using System;
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine.Dto {
    public class Event {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("data")]
        public EventData Data { get; set; }

        [JsonProperty("time")]
        public DateTime Time { get; set; }
    }

    public class ActivationProgessData {
        [JsonProperty("progress")]
        public double Progress { get; set; }

        [JsonProperty("stage")]
        public string Stage { get; set; }
    }

    public class EventData {
        [JsonProperty("ActivationProgessData")]
        public ActivationProgessData ActivationProgessData { get; set; }

        [JsonProperty("AppUpdateChangedData")]
        public AppUpdateData AppUpdateChangedData { get; set; }

        [JsonProperty("ConnectionProgressData")]
        public ConnectionProgressData ConnectionProgressData { get; set; }

        /// <summary>
        /// The wire key is LatestAppData while the property is LatestAppChangedData, so renaming
        /// the property leaves the JSON key unchanged.
        /// </summary>
        [JsonProperty("LatestAppData")]
        public LatestAppData LatestAppChangedData { get; set; }

        [JsonProperty("NetworkChangedData")]
        public NetworkChangedData NetworkChangedData { get; set; }

        [JsonProperty("SelectedLocationChangedData")]
        public SelectedLocationChangedData SelectedLocationChangedData { get; set; }

        [JsonProperty("ServiceStateChangedData")]
        public ServiceStateChangedData ServiceStateChangedData { get; set; }

        [JsonProperty("SmartLocationChangedData")]
        public SmartLocationChangedData SmartLocationChangedData { get; set; }

        [JsonProperty("SpeedTestProgressData")]
        public SpeedTestProgressData SpeedTestProgressData { get; set; }

        /// <summary>
        /// This key is read into the Subscription type directly, not into a dedicated changed-data
        /// class.
        /// </summary>
        [JsonProperty("SubscriptionChangedData")]
        public Subscription SubscriptionChangedData { get; set; }
        [JsonProperty("WaitForNetworkReadyData")]
        public WaitForNetworkReadyData WaitForNetworkReadyData { get; set; }
    }

    public class ConnectionProgressData {
        [JsonProperty("current_location")]
        public string CurrentLocation { get; set; }

        [JsonProperty("progress")]
        public double Progress { get; set; }

        [JsonProperty("stage")]
        public string Stage { get; set; }

        /// <summary>
        /// slow_connect_attempts is read as a true/false flag, not a count.
        /// </summary>
        [JsonProperty("slow_connect_attempts")]
        public bool SlowConnectAttempts { get; set; }
    }
}
