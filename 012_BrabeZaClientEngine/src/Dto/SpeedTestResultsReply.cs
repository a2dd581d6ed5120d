/*
 * Shapes the speed test results reply. SpeedTestResultsReply holds a previous and a current
 * report, and each report holds start and finish times, app and OS versions, and a list of
 * per-server results with latency and download measurements. Two internal classes repeat the
 * result and report shapes; in the internal report the result list is private.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// Each entry describes one tested server. The state fields are plain integers and are not
    /// converted through an enum.
    /// </summary>
    public class Result
    {
        /// <summary>
        /// Declared as object, so Newtonsoft.Json fills it with a JSON token such as a JObject
        /// rather than a typed model. Unlike the other keys, this key is capitalized.
        /// </summary>
        [JsonProperty("Cluster")]
        public object Cluster { get; set; }

        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("latency_test_state")]
        public int LatencyTestState { get; set; }

        [JsonProperty("latency_test_progress")]
        public double LatencyTestProgress { get; set; }

        [JsonProperty("latency")]
        public double Latency { get; set; }

        /// <summary>
        /// Holds the raw latency samples. The property stays null when the key is absent, so
        /// callers cannot assume a list.
        /// </summary>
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

    /// <summary>
    /// Start and finish times are non-nullable, so a missing value reads as DateTime.MinValue.
    /// </summary>
    public class SpeedTestReport
    {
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

    internal class __Result2__unused
    {
        [JsonProperty("Cluster")]
        public object Cluster { get; set; }

        [JsonProperty("ip")]
        public string Ip { get; set; }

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

    internal class __Current__unused
    {
        [JsonProperty("start_time")]
        public DateTime StartTime { get; set; }

        [JsonProperty("finish_time")]
        public DateTime FinishTime { get; set; }

        [JsonProperty("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("os_version")]
        public string OsVersion { get; set; }

        /// <summary>
        /// Newtonsoft.Json includes this private property because it carries JsonProperty, but code
        /// outside the class cannot read it.
        /// </summary>
        [JsonProperty("result")]
        private IList<__Result2__unused> Result { get; set; }
    }

    /// <summary>
    /// An absent previous or current key leaves that property null.
    /// </summary>
    public class SpeedTestResultsReply
    {
        [JsonProperty("previous")]
        public SpeedTestReport Previous { get; set; }

        [JsonProperty("current")]
        public SpeedTestReport Current { get; set; }
    }
}
