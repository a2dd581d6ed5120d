/*
 * Plain data classes that Newtonsoft reads and writes as JSON for engine traffic, with most
 * properties tied to a snake_case key by JsonProperty. Types ending in Args derive from Args.
 * Types ending in Reply carry results, and several of them nest the shared Location, Preferences,
 * Subscription and SpeedTestReport shapes. A few properties have no JsonProperty, so under default
 * serializer settings they use their C# names as keys. Some properties hold gRPC types from the
 * app service. Location.ToString is the only method.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using AppGrpc = BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// Describes the current network: its type, id and interface, the Wi-Fi name and security
    /// string, and a Secured flag. Each value sits under its own snake_case key, so the JSON names
    /// must match these attributes exactly.
    /// </summary>
    public class NetworkChangedData
    {
        [JsonProperty("network_type")]
        public NetworkType NetworkType { get; set; }

        [JsonProperty("network_id")]
        public string NetworkId { get; set; }

        [JsonProperty("network_interface")]
        public string NetworkInterface { get; set; }

        [JsonProperty("wifi_ssid")]
        public string WiFiSsid { get; set; }

        [JsonProperty("wifi_security")]
        public string WiFiSecurity { get; set; }

        [JsonProperty("secured")]
        public bool Secured { get; set; }
    }

    public class SelectedLocationChangedData
    {
        /// <summary>
        /// Holds a gRPC Place directly and has no JsonProperty, so it is written under the key
        /// Place in whatever shape Newtonsoft gives that gRPC type.
        /// </summary>
        public AppGrpc.Place Place { get; set; }
    }

    public class ServiceStateChangedData
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<ServiceStateChangedData>();

        /// <summary>
        /// The new and old ServiceStatusEnum values travel together, so a handler can react to the
        /// transition and not only to the end state.
        /// </summary>
        [JsonProperty("newstate")]
        public ServiceStatusEnum Newstate { get; set; }

        [JsonProperty("oldstate")]
        public ServiceStatusEnum Oldstate { get; set; }

        [JsonProperty("activated")]
        public bool Activated { get; set; }

        /// <summary>
        /// Has no JsonProperty, so under default settings it is read and written under the key
        /// ReasonType rather than a snake_case name.
        /// </summary>
        public ServiceStateChangeReason ReasonType { get; set; }
    }

    public class SmartLocationChangedData
    {
        /// <summary>
        /// The key is plural but the property is a single SmartLocation, so the value under
        /// smart_locations must be a JSON object; a JSON array there will not bind to this type.
        /// </summary>
        [JsonProperty("smart_locations")]
        public SmartLocation SmartLocation { get; set; }
    }

    public class SmartLocation
    {
        [JsonProperty("cluster_id")]
        public string ClusterID { get; set; }
    }

    /// <summary>
    /// Progress of a speed test for one location: its SpeedTestState, a progress value, and the
    /// latency, download speed and speed index under the same keys that Location uses.
    /// </summary>
    public class SpeedTestProgressData
    {
        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("state")]
        public SpeedTestState State { get; set; }

        [JsonProperty("progress")]
        public double Progress { get; set; }

        [JsonProperty("latency")]
        public double Latency { get; set; }

        [JsonProperty("download_speed")]
        public double DownloadSpeed { get; set; }

        [JsonProperty("speed_index")]
        public int SpeedIndex { get; set; }
    }

    public class WaitForNetworkReadyData
    {
        /// <summary>
        /// The JSON key is result and not a name based on CurrentNetworkStatus, so the sender must
        /// use result for the status to be read.
        /// </summary>
        [JsonProperty("result")]
        public NetworkStatus CurrentNetworkStatus { get; set; }
    }

    public class FavoriteLocationArgs : Args
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// IsCountry has no JsonProperty, so unlike id and favorite it is written under its C#
        /// name, IsCountry.
        /// </summary>
        public bool IsCountry { get; set; }

        [JsonProperty("favorite")]
        public bool Favorite { get; set; }
    }

    public class FavoriteLocationReply
    {
        [JsonProperty("favorited")]
        public bool Favorited { get; set; }
    }

    public class GetConnectionHistoryArgs : Args
    {
        [JsonProperty("limit")]
        public int Limit { get; set; }
    }

    public class GetConnectionHistoryReply
    {
        /// <summary>
        /// Typed as object, so Newtonsoft leaves the history as a raw JSON token (JObject, JArray
        /// or a primitive) that the caller must inspect or convert itself.
        /// </summary>
        [JsonProperty("history")]
        public object History { get; set; }
    }

    /// <summary>
    /// Every setting except SplitTunneling has an is_set_ companion flag. A bool or int alone
    /// cannot show whether it was supplied: for example, a missing traffic_guard_level key reads as
    /// 0, the same as an explicit 0, and only is_set_traffic_guard_level tells the two apart.
    /// </summary>
    public class Preferences
    {
        [JsonProperty("force_optimize_network")]
        public bool ForceOptimizeNetwork { get; set; }

        [JsonProperty("is_set_force_optimize_network")]
        public bool IsSetForceOptimizeNetwork { get; set; }

        [JsonProperty("preferred_protocol")]
        public string Protocol { get; set; }

        [JsonProperty("is_set_preferred_protocol")]
        public bool IsSetProtocol { get; set; }

        [JsonProperty("traffic_guard_level")]
        public int TrafficGuardLevel { get; set; }

        [JsonProperty("is_set_traffic_guard_level")]
        public bool IsSetTrafficGuardLevel { get; set; }

        [JsonProperty("allow_lan_through_traffic_guard")]
        public bool AllowLANThroughTrafficGuard { get; set; }

        [JsonProperty("is_set_allow_lan_through_traffic_guard")]
        public bool IsSetAllowLANThroughTrafficGuard { get; set; }

        [JsonProperty("disable_ipv6")]
        public bool DisableIpv6 { get; set; }

        [JsonProperty("is_set_disable_ipv6")]
        public bool IsSetDisableIpv6 { get; set; }

        [JsonProperty("split_tunnel")]
        public SplitTunneling SplitTunneling { get; set; }

        [JsonProperty("lightway_cipher")]
        public string LightwayCipher { get; set; }

        [JsonProperty("is_set_lightway_cipher")]
        public bool IsSetLightwayCipher { get; set; }
    }

    public class GetEnginePreferencesReply
    {
        /// <summary>
        /// The key is written with a capital P, the same as in SetEnginePreferencesArgs, unlike the
        /// snake_case keys used elsewhere.
        /// </summary>
        [JsonProperty("Preferences")]
        public Preferences Preferences { get; set; }
    }

    public class Location
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sort_order")]
        public int SortOrder { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("favorite")]
        public bool Favorite { get; set; }

        [JsonProperty("recommended")]
        public bool Recommended { get; set; }

        [JsonProperty("speed_index")]
        public int SpeedIndex { get; set; }

        [JsonProperty("latency")]
        public double Latency { get; set; }

        [JsonProperty("download_speed")]
        public double DownloadSpeed { get; set; }

        /// <summary>
        /// Returns Name, so a Location shows by its name wherever it is turned into text; a null
        /// Name yields null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public class GetLocationReply
    {
        [JsonProperty("location")]
        public Location Location { get; set; }
    }

    public class GetLocationsArgs : Args
    {
        [JsonProperty("include_recent_connections")]
        public bool IncludeRecentConnections { get; set; }

        [JsonProperty("include_default_location")]
        public bool IncludeDefaultLocation { get; set; }
    }

    public class GetLocationsReply
    {
        /// <summary>
        /// The recent and recommended lists carry only id strings, while full Location objects
        /// arrive in Locations and DefaultLocation.
        /// </summary>
        [JsonProperty("locations")]
        public IList<Location> Locations { get; set; }

        [JsonProperty("recent_locations_ids")]
        public IList<string> RecentLocationsIds { get; set; }

        [JsonProperty("recommended_location_ids")]
        public IList<string> RecommendedLocationIds { get; set; }

        [JsonProperty("default_location")]
        public Location DefaultLocation { get; set; }

        /// <summary>
        /// Holds gRPC Place objects and has no JsonProperty, so it sits beside the id-only
        /// recent_locations_ids list under its own C# name.
        /// </summary>
        public IList<AppGrpc.Place> RecentLocations { get; set; }
    }

    public class GetLogsReply
    {
        [JsonProperty("data")]
        public string Data { get; set; }
    }

    public class Message
    {
        /// <summary>
        /// The C# names differ from the keys: MessageBody maps to simple_message, Button to
        /// button_text and ButtonLink to button_url.
        /// </summary>
        [JsonProperty("simple_message")]
        public string MessageBody { get; set; }

        [JsonProperty("button_text")]
        public string Button { get; set; }

        [JsonProperty("button_url")]
        public string ButtonLink { get; set; }
    }

    public class GetMessagesReply
    {
        [JsonProperty("messages")]
        public IList<Message> Messages { get; set; }
    }

    public class GetPreferenceArgs : Args
    {
        [JsonProperty("key")]
        public string Key { get; set; }
    }

    public class GetPreferenceReply
    {
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class PostHelpArgs : Args
    {
        [JsonProperty("user_message")]
        public string UserMessage { get; set; }

        [JsonProperty("attach_logs")]
        public bool AttachLogs { get; set; }
    }

    public class Reply
    {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }

    public class RunSpeedTestArgs : Args
    {
        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("recommended_only")]
        public bool RecommendedOnly { get; set; }
    }

    public class RunSpeedTestReply
    {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }

    public class SetEnginePreferencesArgs : Args
    {
        [JsonProperty("Preferences")]
        public Preferences Preferences { get; set; }
    }

    public class SetPreferenceArgs : Args
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// Value is typed as object, so any JSON value fits here; Type travels beside it as a plain
        /// string.
        /// </summary>
        [JsonProperty("value")]
        public object Value { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class Subscription
    {
        [JsonProperty("subscription_id")]
        public string SubscriptionId { get; set; }

        /// <summary>
        /// ExpirationTime is a raw long rather than a DateTime, so no date conversion happens on
        /// read and the number stays in the sender's unit.
        /// </summary>
        [JsonProperty("expiration_time")]
        public long ExpirationTime { get; set; }

        [JsonProperty("billing_cycle")]
        public int BillingCycle { get; set; }

        /// <summary>
        /// StringEnumConverter subclasses in this namespace turn a null or empty JSON value into
        /// the None or Unknown member for these enums. That applies only where those converters are
        /// registered with the serializer, because no attribute here names them.
        /// </summary>
        [JsonProperty("status")]
        public SubscriptionStatusType Status { get; set; }

        [JsonProperty("free_trial_type")]
        public SubscriptionFreeTrialType SubscriptionFreeTrialType { get; set; }

        [JsonProperty("plan_type")]
        public SubscriptionPlanType PlanType { get; set; }

        [JsonProperty("renewable")]
        public bool Renewable { get; set; }

        [JsonProperty("auto_bill")]
        public bool AutoBill { get; set; }

        [JsonProperty("last_auto_bill_failure")]
        public bool IsLastAutoBillFailure { get; set; }

        [JsonProperty("is_using_in_app_purchase")]
        public bool IsUsingInAppPurchase { get; set; }

        [JsonProperty("is_password_set")]
        public bool IsPasswordSet { get; set; }

        [JsonProperty("referral_url")]
        public string ReferralUrl { get; set; }

        [JsonProperty("website_url")]
        public string WebsiteUrl { get; set; }

        [JsonProperty("referral_dashboard_url")]
        public string ReferralDashboardUrl { get; set; }

        /// <summary>
        /// PaymentMethod and ExperimentBuckets have no JsonProperty, so under default settings they
        /// use their C# names as keys.
        /// </summary>
        public PaymentMethod PaymentMethod { get; set; }

        public IDictionary<string, string> ExperimentBuckets { get; set; }
    }

    public class ShowSubscriptionReply
    {
        [JsonProperty("subscription")]
        public Subscription Subscription { get; set; }
    }

    public class Result
    {
        /// <summary>
        /// Cluster is typed as object, so its JSON stays an untyped token.
        /// </summary>
        [JsonProperty("Cluster")]
        public object Cluster { get; set; }

        [JsonProperty("ip")]
        public string Ip { get; set; }

        /// <summary>
        /// The latency and download test states are plain ints here, not the SpeedTestState enum
        /// that SpeedTestProgressData uses.
        /// </summary>
        [JsonProperty("latency_test_state")]
        public int LatencyTestState { get; set; }

        [JsonProperty("latency_test_progress")]
        public double LatencyTestProgress { get; set; }

        [JsonProperty("latency")]
        public double Latency { get; set; }

        [JsonProperty("latency_results")]
        public IList<double> LatencyResults { get; set; }

        [JsonProperty("download_test_state")]
        public int DownloadTestState { get; set; }

        [JsonProperty("download_test_progress")]
        public double DownloadTestProgress { get; set; }

        [JsonProperty("download_speed")]
        public double DownloadSpeed { get; set; }

        [JsonProperty("download_status_code")]
        public int DownloadStatusCode { get; set; }

        [JsonProperty("download_filename")]
        public string DownloadFilename { get; set; }
    }

    public class SpeedTestReport
    {
        /// <summary>
        /// DateTime is not nullable, so a JSON null for start_time or finish_time makes reading
        /// fail rather than leaving a default.
        /// </summary>
        [JsonProperty("start_time")]
        public DateTime StartTime { get; set; }

        [JsonProperty("finish_time")]
        public DateTime FinishTime { get; set; }

        [JsonProperty("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("os_version")]
        public string OsVersion { get; set; }

        [JsonProperty("result")]
        public IList<Result> Result { get; set; }
    }

    public class SpeedTestResultsReply
    {
        /// <summary>
        /// Holds two full reports, so the latest run can be compared with the one before it.
        /// </summary>
        [JsonProperty("previous")]
        public SpeedTestReport Previous { get; set; }

        [JsonProperty("current")]
        public SpeedTestReport Current { get; set; }
    }

    public class StatusArgs : Args
    {
        [JsonProperty("recent_connections")]
        public bool RecentConnections { get; set; }
    }

    public class Info
    {
        [JsonProperty("state")]
        public ServiceStatusEnum State { get; set; }

        [JsonProperty("activated")]
        public bool Activated { get; set; }

        [JsonProperty("connected")]
        public bool Connected { get; set; }

        [JsonProperty("latest_version")]
        public string LatestVersion { get; set; }

        [JsonProperty("latest_version_url")]
        public string LatestVersionUrl { get; set; }

        [JsonProperty("website_url")]
        public string WebsiteUrl { get; set; }

        [JsonProperty("referral_url")]
        public string ReferralUrl { get; set; }

        /// <summary>
        /// Nullable, so a JSON null reads as null here, where a plain DateTime such as
        /// SpeedTestReport.StartTime would fail to read it.
        /// </summary>
        [JsonProperty("last_speedtest_time")]
        public DateTime? LastSpeedtestTime { get; set; }

        [JsonProperty("referral_dashboard_url")]
        public string ReferralDashboardUrl { get; set; }
    }

    public class StatusReply
    {
        [JsonProperty("info")]
        public Info Info { get; set; }

        [JsonProperty("subscription")]
        public Subscription Subscription { get; set; }
    }

    public class StopReply
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }

    public class SubscribeEventsArgs : Args
    {
        /// <summary>
        /// UnsubscribeEventsArgs sends the same addr and protocol keys but no client_id.
        /// </summary>
        [JsonProperty("addr")]
        public string Addr { get; set; }

        [JsonProperty("protocol")]
        public string Protocol { get; set; }

        [JsonProperty("client_id")]
        public string ClientId { get; set; }
    }

    public class SubscribeEventsReply
    {
        /// <summary>
        /// Like Reply, RunSpeedTestReply and UnsubscribeEventsReply, this type carries only
        /// error_message and does not derive from Reply.
        /// </summary>
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }

    public class UnsubscribeEventsArgs : Args
    {
        [JsonProperty("addr")]
        public string Addr { get; set; }

        [JsonProperty("protocol")]
        public string Protocol { get; set; }
    }

    public class UnsubscribeEventsReply
    {
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Has no JsonProperty attributes, so Version and Url would use their C# names as keys if this
    /// type is serialized.
    /// </summary>
    public class LatestAppData
    {
        public string Version { get; set; }

        public string Url { get; set; }
    }
}
