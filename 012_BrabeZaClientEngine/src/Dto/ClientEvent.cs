/*
 * Declares the JSON contracts for an event delivered to a subscribed client and for a set of
 * payload shapes. Each is a plain class whose properties Newtonsoft.Json binds by the snake_case
 * key named in its JsonProperty attribute. Every such attribute here uses Required.Default, so a
 * missing key leaves the C# default (null, 0, false, DateTime.MinValue or an enum's zero-value
 * member) rather than failing. The only logic is ServiceStateChangedData.ReasonType. It lazily
 * turns the raw Reason string into an enum value, and when that mapping fails it logs the problem
 * instead of throwing.
 */
namespace BrabeZa.Client.Engine.Dto
{
    using System;
    using BrabeZa.Utils;
    using Common.Logging;

    /// <summary>
    /// Exchanged when a client is subscribed and an event occurs.
    /// </summary>
    public class Event
    {
        /// <summary>
        /// The parameterless constructor lets Newtonsoft.Json create the object before it fills
        /// properties from the matching JSON keys.
        /// </summary>
        public Event()
        {
        }

        /// <summary>
        /// Id stays 0 when the event JSON omits "id", so 0 cannot be told apart from a missing
        /// value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default)]
        public int Id { get; set; }

        [Newtonsoft.Json.JsonProperty("client_id", Required = Newtonsoft.Json.Required.Default)]
        public string ClientId { get; set; }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default)]
        public string Name { get; set; }

        /// <summary>
        /// Payload of the event.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("data", Required = Newtonsoft.Json.Required.Default)]
        public EventData Data { get; set; }

        /// <summary>
        /// A missing "time" key leaves Time at DateTime.MinValue, so check for that before treating
        /// it as a real timestamp.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("time", Required = Newtonsoft.Json.Required.Default)]
        public DateTime Time { get; set; }
    }

    public class NetworkChangedData
    {
        public NetworkChangedData()
        {
        }

        /// <summary>
        /// NetworkType is enum-typed, so an absent key leaves it at the member whose underlying
        /// value is 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("network_type", Required = Newtonsoft.Json.Required.Default)]
        public NetworkType NetworkType { get; set; }

        [Newtonsoft.Json.JsonProperty("network_id", Required = Newtonsoft.Json.Required.Default)]
        public string NetworkId { get; set; }

        [Newtonsoft.Json.JsonProperty("network_interface", Required = Newtonsoft.Json.Required.Default)]
        public string NetworkInterface { get; set; }

        [Newtonsoft.Json.JsonProperty("wifi_ssid", Required = Newtonsoft.Json.Required.Default)]
        public string WiFiSsid { get; set; }

        [Newtonsoft.Json.JsonProperty("wifi_security", Required = Newtonsoft.Json.Required.Default)]
        public string WiFiSecurity { get; set; }

        [Newtonsoft.Json.JsonProperty("secured", Required = Newtonsoft.Json.Required.Default)]
        public bool Secured { get; set; }
    }

    public class ActivationProgessData
    {
        public ActivationProgessData()
        {
        }

        [Newtonsoft.Json.JsonProperty("progress", Required = Newtonsoft.Json.Required.Default)]
        public double Progress { get; set; }

        [Newtonsoft.Json.JsonProperty("stage", Required = Newtonsoft.Json.Required.Default)]
        public string Stage { get; set; }
    }

    public class ConnectionProgressData
    {
        public ConnectionProgressData()
        {
        }

        [Newtonsoft.Json.JsonProperty("current_location", Required = Newtonsoft.Json.Required.Default)]
        public string CurrentLocation { get; set; }

        [Newtonsoft.Json.JsonProperty("progress", Required = Newtonsoft.Json.Required.Default)]
        public double Progress { get; set; }

        [Newtonsoft.Json.JsonProperty("stage", Required = Newtonsoft.Json.Required.Default)]
        public string Stage { get; set; }

        /// <summary>
        /// Declared as bool, so consumers see only whether such attempts happened, not how many.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("slow_connect_attempts", Required = Newtonsoft.Json.Required.Default)]
        public bool SlowConnectAttempts { get; set; }
    }

    public class SelectedLocationChangedData
    {
        public SelectedLocationChangedData()
        {
        }

        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default)]
        public string Name { get; set; }

        /// <summary>
        /// IsCountry and IsSmartLocation are independent flags, and nothing here stops both from
        /// being true.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("is_country", Required = Newtonsoft.Json.Required.Default)]
        public bool IsCountry { get; set; }

        [Newtonsoft.Json.JsonProperty("is_smart_location", Required = Newtonsoft.Json.Required.Default)]
        public bool IsSmartLocation { get; set; }
    }

    public class ServiceStateChangedData
    {
        /// <summary>
        /// This shared static logger is used only to record Reason strings that could not be
        /// mapped.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger<ServiceStateChangedData>();
        
        /// <summary>
        /// Holds the cached result of mapping Reason; it keeps the enum's zero value until a
        /// mapping succeeds.
        /// </summary>
        private ServiceStateChangeReason _reasonType;
        /// <summary>
        /// Set before the mapping attempt, so a Reason that fails to map is tried only once, and
        /// later reads return the cached zero value without logging again.
        /// </summary>
        private bool _hasReasonMapped;

        public ServiceStateChangedData()
        {
        }

        [Newtonsoft.Json.JsonProperty("newstate", Required = Newtonsoft.Json.Required.Default)]
        public ServiceStatusEnum Newstate { get; set; }

        [Newtonsoft.Json.JsonProperty("oldstate", Required = Newtonsoft.Json.Required.Default)]
        public ServiceStatusEnum Oldstate { get; set; }

        [Newtonsoft.Json.JsonProperty("activated", Required = Newtonsoft.Json.Required.Default)]
        public bool Activated { get; set; }

        /// <summary>
        /// The raw reason text from the JSON; ReasonType derives its enum form from this.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("reason", Required = Newtonsoft.Json.Required.Default)]
        public string Reason { get; set; }

        /// <summary>
        /// Has no JsonProperty and no setter, so it is never filled from JSON. With default
        /// serializer settings, Newtonsoft.Json still writes it out when serializing, which runs
        /// the getter and its mapping.
        /// </summary>
        public ServiceStateChangeReason ReasonType
        {
            get
            {
                // A null or empty Reason skips mapping without setting the flag, so a Reason
                // assigned later is still mapped on the next read. Once the flag is set, a Reason
                // changed afterwards is not remapped.
                if (!_hasReasonMapped && !string.IsNullOrEmpty(Reason))
                {
                    _hasReasonMapped = true;
                    try
                    {
                        // The raw Reason text goes to EnumExtenstions.FromDescription; any
                        // exception it throws is caught below.
                        _reasonType = EnumExtenstions.FromDescription<ServiceStateChangeReason>(Reason);
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged at debug level and swallowed, leaving _reasonType
                        // at its zero value, so callers get a value instead of an exception.
                        Log.DebugFormat("Client couldn't map the reason '{0}' and accepted it as unknown, exception is {1}", Reason, ex);
                    }
                }
                
                // Example: with a null Reason this returns the zero value. With a Reason that
                // maps, it returns the mapped member on this read and on every later one.
                return _reasonType;
            }
        }
    }

    public class SmartLocationChangedData
    {
        public SmartLocationChangedData()
        {
        }

        /// <summary>
        /// SmartLocations is null when the key is absent; an empty JSON array yields a zero-length
        /// array instead.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("smart_locations", Required = Newtonsoft.Json.Required.Default)]
        public SmartLocation[] SmartLocations { get; set; }
    }

    public class SmartLocation
    {
        public SmartLocation()
        {
        }

        [Newtonsoft.Json.JsonProperty("cluster_id", Required = Newtonsoft.Json.Required.Default)]
        public string ClusterID { get; set; }
    }

    public class SpeedTestProgressData
    {
        public SpeedTestProgressData()
        {
        }

        [Newtonsoft.Json.JsonProperty("location", Required = Newtonsoft.Json.Required.Default)]
        public string Location { get; set; }

        /// <summary>
        /// State is enum-typed, so an absent key leaves it at the zero-value member.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("state", Required = Newtonsoft.Json.Required.Default)]
        public SpeedTestState State { get; set; }

        [Newtonsoft.Json.JsonProperty("progress", Required = Newtonsoft.Json.Required.Default)]
        public double Progress { get; set; }

        [Newtonsoft.Json.JsonProperty("latency", Required = Newtonsoft.Json.Required.Default)]
        public double Latency { get; set; }

        [Newtonsoft.Json.JsonProperty("download_speed", Required = Newtonsoft.Json.Required.Default)]
        public double DownloadSpeed { get; set; }

        /// <summary>
        /// SpeedIndex is an int while Latency and DownloadSpeed are doubles; all values are kept
        /// exactly as sent, with no unit conversion here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("speed_index", Required = Newtonsoft.Json.Required.Default)]
        public int SpeedIndex { get; set; }
    }

    public class WaitForNetworkReadyData
    {
        public WaitForNetworkReadyData()
        {
        }

        /// <summary>
        /// The C# name differs from the "result" key, so code that reads the raw JSON must look for
        /// "result".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("result", Required = Newtonsoft.Json.Required.Default)]
        public NetworkStatus CurrentNetworkStatus { get; set; }
    }
}
