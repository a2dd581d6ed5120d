/*
 * Tests one server address of a cluster. It pings the address repeatedly through thread pool work
 * items and measures download speed over HTTP with a fixed test file, reporting every step to its
 * owning VpnCluster, which combines the results. Ping replies are stored by attempt index, and the
 * cluster reads them once every item has reported. Both results can also be written out as XML
 * test elements holding per-attempt values, the average, the speed in kbit/s and the HTTP result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Amib.Threading;

namespace BrabeZa
{
    public class VpnServer
    {
        public const int PingCount = 20;
        /// <summary>
        /// The test file is read in 10 equal batches, each one progress step of 10%.
        /// </summary>
        public const int DownloadStepsCount = 10;

        public VpnServer(VpnCluster cluster, string ip)
        {
            _cluster = cluster;
            _ip = ip;
            PingReplies = new PingReply[PingCount];
            _pingExceptions = new Exception[PingCount];
            _downloadHttpResult = "Unknown";
            // Starts as DoubleFailed, so a server that is never downloaded from is skipped by the
            // cluster's average.
            DownloadSpeed = VpnCluster.DoubleFailed;
        }

        public PingReply[] PingReplies { get; private set; }
        public double DownloadSpeed { get; private set; }

        public System.Xml.Linq.XElement PingXElement
        {
            get
            {
                // This is a plain mean of the successful replies, unlike the clustered latency
                // computed in VpnCluster.
                var roundTrips = PingReplies
                    .Where(pr => pr != null && pr.Status == IPStatus.Success)
                    .Select(pr => pr.RoundtripTime)
                    .ToArray();
                var averageStr = roundTrips.GetLength(0) > 0
                        ? ((int) Math.Round(roundTrips.Average())).ToString(CultureInfo.InvariantCulture)
                        : "Err";

                // One entry per attempt, in order; a null slot or a non-success status is written
                // as Timeout. Example: 40, a lost reply and 42 give "40,Timeout,42" with average
                // 41.
                var valuesStr = string.Join(",", PingReplies
                    .Select(pr => pr != null && pr.Status == IPStatus.Success ? pr.RoundtripTime.ToString(CultureInfo.InvariantCulture) : "Timeout"
                    ).ToArray());

                return new System.Xml.Linq.XElement("test",
                    new System.Xml.Linq.XAttribute("type", "ping"),
                    new System.Xml.Linq.XAttribute("ip", _ip),
                    new System.Xml.Linq.XAttribute("average", averageStr),
                    valuesStr);
            }
        }

        /// <summary>
        /// kbps is the speed in megabits per second times 1000, rounded, so 2.4 becomes 2400; any
        /// negative code is written as Unknown.
        /// </summary>
        public System.Xml.Linq.XElement DownloadXElement { get {
            return new System.Xml.Linq.XElement("test", 
                new System.Xml.Linq.XAttribute("type", "download"),
                new System.Xml.Linq.XAttribute("ip", _ip), 
                new System.Xml.Linq.XAttribute("kbps", 
                    DownloadSpeed < 0 ? "Unknown" : ((int)Math.Round(DownloadSpeed*1000.0)).ToString(CultureInfo.InvariantCulture)), 
                new System.Xml.Linq.XAttribute("http_result", _downloadHttpResult), 
                new System.Xml.Linq.XAttribute("file_name", DownloadTestFileName)); } }

        /// <summary>
        /// Queues one work item per attempt, each carrying the worker and its own slot index.
        /// </summary>
        public void AddCollectLatencyProcsToThreadPool(SmartThreadPool threadPool, BackgroundWorker worker)
        {
            for (int pi = 0; pi < PingCount; ++pi)
            {
                threadPool.QueueWorkItem(PingProc, new LatencyThreadProcParams(worker, pi));
                PingReplies[pi] = null;
            }
        }

        private void PingProc(object state)
        {
            var threadPars = (LatencyThreadProcParams)state;
            var worker = threadPars.Worker;
            var iPing = threadPars.AttemptIndex;

            try
            {
                // A canceled item sends no ping but still reports, passing cancel so the cluster
                // marks its latency Canceled.
                if (!SmartThreadPool.IsWorkItemCanceled)
                {
                    var ping = new Ping();
                    PingReply reply = ping.Send(_ip, PingTimeout);
                    // Each item writes only its own slot, so items never share an array element.
                    PingReplies[iPing] = reply;
                    _pingExceptions[iPing] = null;
                }
                // Reported on both the success path and the exception path, so the cluster's step
                // count can reach 100% even when pings fail.
                _cluster.SetLatencyProgress(worker, SmartThreadPool.IsWorkItemCanceled);
            }
            catch (Exception ex)
            {
                // A failed send leaves a null reply, which the latency calculation skips and the
                // XML output writes as Timeout.
                _pingExceptions[iPing] = ex;
                PingReplies[iPing] = null;
                _cluster.SetLatencyProgress(worker, SmartThreadPool.IsWorkItemCanceled);
            }
        }

        public void MeasureDowloadSpeed(BackgroundWorker worker, int clusterIndex)
        {
            var stepsMade = 0;
            try
            {
                // The URL is built from this server's address and the fixed test file name.
                var uri = string.Format(DownloadTestUriFormat, _ip, DownloadTestFileName);
                var httpUtil = new HttpUtil(uri);
                // Timing starts before the request, so connecting and waiting for the response
                // count toward the measured time.
                var stopWatch = Stopwatch.StartNew();
                var response = httpUtil.ExecuteGet(DownloadTimeout);
                // The status code is kept as text for the download XML element.
                _downloadHttpResult = ((int)response.StatusCode).ToString(CultureInfo.InvariantCulture);
                var stream = response.GetResponseStream();
                if (stream == null)
                    throw new ApplicationException("Null response stream");
                var binaryReader = new System.IO.BinaryReader(stream);

                var contentSize = (int)response.ContentLength;
                // The content length is split into 10 batches, and each read reports one 10% step
                // to the cluster.
                var batchSize = contentSize/DownloadStepsCount;
                for (; stepsMade < DownloadStepsCount; ++stepsMade)
                {
                    binaryReader.ReadBytes(batchSize);
                    _cluster.SetDownloadProgress(worker, clusterIndex);
                }

                response.Close();
                binaryReader.Close();
                stopWatch.Stop();

                // calculate speed
                DownloadSpeed = contentSize * DownloadRate / stopWatch.ElapsedMilliseconds; // Скорость в Мбит/с.
            }
            catch (Exception ex)
            {
                // On any failure DownloadSpeed keeps its earlier value, which is DoubleFailed
                // unless an earlier run set it.
                _downloadHttpResult = "Unknown";
                // Only a WebException wrapped as the inner exception refines the result, either to
                // Timeout or to the HTTP status code of the error response.
                var we = ex.InnerException as WebException;
                if (we != null)
                {
                    if (we.Status == WebExceptionStatus.Timeout)
                        _downloadHttpResult = "Timeout";
                    else if (we.Response != null)
                        _downloadHttpResult = ((int)(((HttpWebResponse)we.Response).StatusCode)).ToString(CultureInfo.InvariantCulture);
                }

                // Reports the steps not yet made, so this server's download still reaches 100%.
                // Example: failing after 3 batches adds 7.
                _cluster.SetDownloadProgress(worker, clusterIndex, DownloadStepsCount - stepsMade);
            }
        }

        ////////////////////////////////////////////////////////////////////////
        ///! Inner structure section
        ////////////////////////////////////////////////////////////////////////
        ///! Ping options
        private const int PingTimeout = 2000; // Таймаут в миллисекундах.

        ///! Download test options
        private const string DownloadTestFileName = "300kb.bin";
        private const string DownloadTestUriFormat = "http://{0}/speed_tests/asdjklajsdj/{1}";
        /// <summary>
        /// 0.008 converts bytes per millisecond into megabits per second: × 8 bits, × 1000 ms per
        /// second, ÷ 1,000,000. Example: 300,000 bytes in 600 ms gives 300000 × 0.008 / 600 = 4
        /// Mbit/s.
        /// </summary>
        private const double DownloadRate = 0.008; // Скорость = Rate * _size/_msec (файл 300кб).
        /// <summary>
        /// Passed to HttpUtil.ExecuteGet as the request timeout.
        /// </summary>
        private const int DownloadTimeout = 2000;

        ///! Inner structures members
        private readonly VpnCluster _cluster;
        private readonly string _ip;

        ///! Ping
        private readonly Exception[] _pingExceptions; // Массив ошибок определения пинга, если они были.

        ///! Download
        private string _downloadHttpResult;
    }
}
