/*
 * Describes the engine info object read from JSON, mapping snake_case keys to properties through
 * JsonProperty. It carries the service state, activation and connection flags, version and link
 * fields, file paths, and the selected and last locations.
 */
namespace BrabeZa.Client.Engine.Dto
{
    using Newtonsoft.Json;
    using System;

    public class Info
    {
        /// <summary>
        /// The JSON string becomes a ServiceStatusEnum through that enum's StringEnumConverter; for
        /// example "not_activated" becomes ServiceStateNotActivated.
        /// </summary>
        [JsonProperty("state")]
        public ServiceStatusEnum State { get; set; }

        [JsonProperty("activated")]
        public bool Activated { get; set; }

        [JsonProperty("connected")]
        public bool Connected { get; set; }

        /// <summary>
        /// Non-nullable, so a missing key leaves DateTime.MinValue, unlike LastSpeedtestTime, which
        /// stays null.
        /// </summary>
        [JsonProperty("expiration_time")]
        public DateTime ExpirationTime { get; set; }

        [JsonProperty("latest_version")]
        public string LatestVersion { get; set; }

        [JsonProperty("latest_version_url")]
        public string LatestVersionUrl { get; set; }
        
        [JsonProperty("uptime")]
        public double Uptime { get; set; }

        [JsonProperty("website_url")]
        public string WebsiteUrl { get; set; }

        [JsonProperty("workdir")]
        public string Workdir { get; set; }

        [JsonProperty("logdir")]
        public string Logdir { get; set; }

        [JsonProperty("pidfile")]
        public string Pidfile { get; set; }

        [JsonProperty("referral_url")]
        public string ReferralUrl { get; set; }

        [JsonProperty("buy_new_subscription_url")]
        public string BuyNewSubscriptionUrl { get; set; }

        [JsonProperty("last_speedtest_time")]
        public DateTime? LastSpeedtestTime { get; set; }

        [JsonProperty("selected_location")]
        public SelectedLocationDetailArgs SelectedLocation { get; set; }

        [JsonProperty("last_location")]
        public Location LastLocation { get; set; }

        [JsonProperty("app_update")]
        public AppUpdateData AppUpdate { get; set; }
    }
}
