/*
 * Holds the test state of one VPN location: its distinct servers, the latency, download speed and
 * speed index results, and their display strings and XML form, all restored from saved XML at
 * construction. Latency is measured by queuing ping work items for every server on a thread pool.
 * Each finished item reports a step here, and the step that brings progress to 100% computes
 * latency from all successful round trips, reduced by k-means clustering to the mean of the
 * biggest tight group. Download speed is then measured on the first server and combined with
 * latency into the speed index. Both phases count progress in the same field under one lock, so
 * the latency phase must end before the download phase starts. Negative results are codes: -1
 * undefined, -2 failed, -3 canceled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using Amib.Threading;
using Clasterization;

namespace BrabeZa
{
    public class VpnCluster
    {
        public VpnCluster(ServerCluster serverCluster, int listIndex, System.Xml.Linq.XElement savedClusterParams)
        {
            _serverCluster = serverCluster;
            _listIndex = listIndex;

            // A server address is kept only once (the first entry of each group), up to
            // MaxServersCount entries, so no address is pinged twice.
            var vpnServers = serverCluster.server.GroupBy(x => x.ip).Select(s => s.First()).Take(MaxServersCount);
            _servers = vpnServers.Select(s => new VpnServer(this, s.ip)).ToArray();
            _serversCount = _servers.GetLength(0);
            // Each ping is one step. With 3 servers, 3 × 20 = 60 steps make up 100%, so one step
            // adds about 1.67%. With no servers, no ping items are queued at all.
            _pingStepsRate = 100.0 / (_serversCount * VpnServer.PingCount);
            // Download progress has 10 steps of 10% each, one for each batch read in VpnServer.
            _downloadStepsRate = 100.0 / VpnServer.DownloadStepsCount;

            // Runs after the servers exist, and sets Latency, DownloadSpeed and SpeedIndex from
            // the saved XML or to Undefined.
            InitFromSavedParams(savedClusterParams);
        }

        public ServerCluster ServerCluster { get { return _serverCluster; } }

        public string Name { get { return _serverCluster.name; } }

        public int ListIndex { get { return _listIndex; } }

        // В миллисекундах.
        // Значения < 0 - аномальные значения - ping, снять, ожидание, загрузка и т.д.
        public int Latency { get; set; }

        // В мегабитах в секунду.
        // Значения < 0 - аномальные значения - ping, снять, ожидание, загрузка и т.д.
        public double DownloadSpeed { get; set; }

        // Показатель скорости.
        // Значения < 0 - аномальные значения - ping, снять, ожидание, загрузка и т.д.
        // И связана она со скоростью загрузки и пингом.
        // Мера удовольствия от использования виртуального сервера.
        // Формула: DownloadSpeed/Latency*5000
        public double SpeedIndex { get; set; }

        /// <summary>
        /// Sort key read by the list view comparer; SetOrderNo decides how it is encoded.
        /// </summary>
        public int OrderNo { get; private set; }

        /// <summary>
        /// The order name, latency, download speed, speed index matches the column indexes 0 to 3
        /// that ClusterListViewItemComparer sorts on.
        /// </summary>
        public string[] TestResults { get { return new[] { Name, LatencyString, DownloadSpeedString, SpeedIndexString }; } }

        /// <summary>
        /// One ping report element per server, built fresh on every read.
        /// </summary>
        public IEnumerable<System.Xml.Linq.XElement> PingXElements { get { return _servers.Select(s => s.PingXElement); } }

        public IEnumerable<System.Xml.Linq.XElement> DownloadXElements { get { return _servers.Select(s => s.DownloadXElement); } }

        /// <summary>
        /// Written with the same attribute names that InitFromSavedParams reads back. A canceled
        /// value is written as "canceled" but restored as Undefined, while "failed" survives the
        /// round trip.
        /// </summary>
        public System.Xml.Linq.XElement TestResultXElements { get { return new System.Xml.Linq.XElement(ClusterElementName,
            new System.Xml.Linq.XAttribute(LocationAttrName, Name),
            new System.Xml.Linq.XAttribute(LatencyAttrName, LatencyString),
            new System.Xml.Linq.XAttribute(DownloadSpeedAttrName, DownloadSpeedString),
            new System.Xml.Linq.XAttribute(SpeedIndexAttrName, SpeedIndexString)); } }

        public string LatencyString
        {
            get {
                // Undefined (-1), and any negative code other than failed or canceled, shows as an
                // empty cell.
                if (Latency >= 0)
                    return Latency.ToString("0", AppUtils.NumberFormat);
                if (Latency == IntFailed)
                    return Failed;
                if (Latency == IntCanceled)
                    return Canceled;
                return string.Empty;
            }
        }

        public string DownloadSpeedString
        {
            get {
                if (DownloadSpeed >= 0)
                    return DownloadSpeed.ToString("0.0", AppUtils.NumberFormat);
                if (Common.IsEquals(DownloadSpeed, DoubleFailed))
                    return Failed;
                if (Common.IsEquals(DownloadSpeed, DoubleCanceled))
                    return Canceled;
                return string.Empty;
            }
        }

        public string SpeedIndexString
        {
            get
            {
                if (SpeedIndex >= 0)
                    return SpeedIndex.ToString("0.0", AppUtils.NumberFormat);
                if (Common.IsEquals(SpeedIndex, DoubleFailed))
                    return Failed;
                if (Common.IsEquals(SpeedIndex, DoubleCanceled))
                    return Canceled;
                return string.Empty;
            }
        }

        /// <summary>
        /// Starts the latency phase. The shared step counter is reset before any work item is
        /// queued, because items may begin reporting right away.
        /// </summary>
        public void AddCollectLatencyProcsToThreadPool(SmartThreadPool threadPool, BackgroundWorker worker)
        {
            _finishedStepsCount = 0;
            for (int vi = 0; vi < _serversCount; ++vi)
            {
                _servers[vi].AddCollectLatencyProcsToThreadPool(threadPool, worker);
            }
        }

        /// <summary>
        /// Returns true only when cancellation is pending. False means this cluster is finished,
        /// whether it succeeded or failed.
        /// </summary>
        public bool MeasureDowloadSpeed(BackgroundWorker worker, int clusterIndex)
        {
            if (worker.CancellationPending)
                return true;
            // Without a valid latency no download is attempted, and both results are marked
            // failed; a speed index cannot be formed without latency anyway.
            if (Latency < 0)
            {
                DownloadSpeed = DoubleFailed;
                SpeedIndex = DoubleFailed;
                worker.ReportProgress(100, clusterIndex);
            }
            else
            {
                // zeroStep clears the shared counter left over from the latency phase and reports
                // 0%.
                SetDownloadProgress(worker, clusterIndex, 1, true);
                if (worker.CancellationPending)
                    return true;
                // Only the first server is downloaded from. The others keep their initial
                // DoubleFailed speed and are skipped when averaging.
                if (_serversCount > 0)
                    _servers[0].MeasureDowloadSpeed(worker, clusterIndex);
                CalculateDownloadSpeed(worker, clusterIndex);
            }
            return false;
        }

        /// <summary>
        /// value is the measured number (or a negative code) for Measured and Loaded, and is
        /// ignored in the other modes.
        /// </summary>
        public void SetOrderNo(ClusterListViewItem.EMode mode, int value = 0)
        {
            switch (mode)
            {
                case ClusterListViewItem.EMode.Measured:
                    // Negative codes move above 500000: -2 becomes 500002 and -3 becomes 500003.
                    // Failed or canceled rows therefore sort after real values, and the comparer's
                    // 500000 threshold relies on this.
                    OrderNo = value < 0 ? 500000 - value : value;
                    break;
                case ClusterListViewItem.EMode.Measuring:
                    // Rows in this mode get the mode's numeric value times 1,000,000 plus their
                    // file index, so they group by mode and keep file order within each group.
                    OrderNo = (int)mode * MaxServersCount + _listIndex;
                    break;
                case ClusterListViewItem.EMode.Wait:
                    OrderNo = (int)mode * MaxServersCount + _listIndex;
                    break;
                case ClusterListViewItem.EMode.Loaded:
                    OrderNo = value < 0 ? 500000 - value : value;
                    break;
                default:
                    OrderNo = _listIndex;
                    break;
            }
        }

        /// <summary>
        /// Called once per ping work item. The cancel path sets Canceled and reports 100% without
        /// taking the lock or counting the step.
        /// </summary>
        public void SetLatencyProgress(BackgroundWorker worker, bool cancel, int steps = 1)
        {
            if (cancel)
            {
                Latency = IntCanceled;
                worker.ReportProgress(100, _listIndex);
            }
            else lock (_lock)
            {
                _finishedStepsCount += steps;
                var pvalue = _finishedStepsCount * _pingStepsRate;
                worker.ReportProgress((int)Math.Round(pvalue), _listIndex);
                // Only the step that reaches 100% computes latency. It runs inside the lock, so no
                // other step is counted while it reads the replies.
                if (pvalue >= 100)
                    CalculateLatency(worker);
            }
        }

        public void SetDownloadProgress(BackgroundWorker worker, int clusterIndex, int steps = 1, bool zeroStep = false)
        {
            lock (_lock)
            {
                // zeroStep ignores steps and sets the counter to 0; otherwise steps are added.
                // Example: a download that fails before any batch is read adds 10 steps, reaching
                // 100%.
                _finishedStepsCount = zeroStep ? 0 : _finishedStepsCount + steps;
                var pvalue = _finishedStepsCount * _downloadStepsRate;
                worker.ReportProgress((int)Math.Round(pvalue), clusterIndex);
            }
        }

        //////////////////////////////////////////////////////////////////////////

        //! Inner structure section
        public const int MaxServersCount = 1000000;

        //! Special test values
        public const int IntUndefined = -1;
        public const int IntFailed = -2;
        public const int IntCanceled = -3;
        //
        public const double DoubleUndefined = -1;
        public const double DoubleFailed = -2;
        public const double DoubleCanceled = -3;
        //
        private const string Failed = "failed";
        private const string Canceled = "canceled";

        //! XML parameters 
        public const string ClusterElementName = "cluster";
        public const string LocationAttrName = "location";
        public const string LatencyAttrName = "latency";
        public const string DownloadSpeedAttrName = "download_speed";
        public const string SpeedIndexAttrName = "speed_index";

        //! Inner structure members
        private readonly ServerCluster _serverCluster; // Информация о кластере, загруженная из файла.
        private readonly int _listIndex; // Индекс кластера в файле (0-...) .

        //! Load Latency Params
        private readonly VpnServer[] _servers;
        private readonly int _serversCount;
        private int _finishedStepsCount; // Сумма шагов выполнения ping'ов всех серверов кластера.
        private readonly double _pingStepsRate;

        //! Load Download speed Params
        private readonly double _downloadStepsRate;
        /// <summary>
        /// Guards _finishedStepsCount and the latency calculation against ping work items running
        /// at the same time.
        /// </summary>
        private readonly object _lock = new object();
        //////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////
        //! XML parameters read operations
        ////////////////////////////////////////////////////////////////////////
        private void InitFromSavedParams(System.Xml.Linq.XElement savedClusterParams)
        {
            // With no saved element, all three results start as Undefined.
            if (savedClusterParams == null)
            {
                Latency = IntUndefined;
                DownloadSpeed = DoubleUndefined;
                SpeedIndex = DoubleUndefined;
                return;
            }

            // Any exception while restoring is logged, and values already set before it are kept.
            try
            {
                InitLatency(savedClusterParams);
                InitDownloadSpeed(savedClusterParams);
                InitSpeedIndex(savedClusterParams);
            }
            catch (Exception ex)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage("Error while trying to restore cluster's speed test results. {0}", ex);
            }
        }

        private void InitLatency(System.Xml.Linq.XElement savedClusterParams)
        {
            var latencyAttribute = savedClusterParams.Attribute(LatencyAttrName);
            // A missing attribute leaves Latency unchanged.
            if (latencyAttribute == null)
                return;

            if (latencyAttribute.Value == Failed)
            {
                Latency = IntFailed;
                return;
            }

            // A saved canceled result and an empty value are both restored as Undefined rather
            // than as Canceled.
            if (latencyAttribute.Value == Canceled || 
                string.IsNullOrEmpty(latencyAttribute.Value))
            {
                Latency = IntUndefined;
                return;
            }

            int lat;
            // Parsed with AppUtils.NumberFormat, the same format LatencyString writes with, so
            // saved values read back consistently.
            if (int.TryParse(latencyAttribute.Value, NumberStyles.Integer, AppUtils.NumberFormat, out lat))
                Latency = lat;
            else
            {
                Latency = IntUndefined;
                AppUtils.LogManager.LogCommonAndTraceMessage("Error while trying to restore cluster's speed test results. Invalid latency value ({0})", 
                    latencyAttribute.Value);
            }
        }

        private void InitDownloadSpeed(System.Xml.Linq.XElement savedClusterParams)
        {
            // Unlike latency and speed index, the default is set first, so a missing attribute
            // also gives Undefined.
            DownloadSpeed = DoubleUndefined;
            var speedAttribute = savedClusterParams.Attribute(DownloadSpeedAttrName);
            if (speedAttribute == null)
                return;

            if (speedAttribute.Value == Failed)
            {
                DownloadSpeed = DoubleFailed;
                return;
            }

            if (speedAttribute.Value == Canceled || 
                string.IsNullOrEmpty(speedAttribute.Value))
            {
                DownloadSpeed = DoubleUndefined;
                return;
            }

            double speed;
            // Float style accepts the decimal point written by the "0.0" format, as well as a sign
            // and an exponent.
            if (double.TryParse(speedAttribute.Value, NumberStyles.Float, AppUtils.NumberFormat, out speed))
                DownloadSpeed = speed;
            else
            {
                DownloadSpeed = DoubleUndefined;
                AppUtils.LogManager.LogCommonAndTraceMessage("Error while trying to restore cluster's speed test results. Invalid download speed value ({0})",
                    speedAttribute.Value);
            }
        }

        private void InitSpeedIndex(System.Xml.Linq.XElement savedClusterParams)
        {
            var speedIndexAttribute = savedClusterParams.Attribute(SpeedIndexAttrName);
            // A missing attribute leaves SpeedIndex unchanged.
            if (speedIndexAttribute == null) 
                return;

            if (speedIndexAttribute.Value == Failed)
            {
                SpeedIndex = DoubleFailed;
                return;
            }

            if (speedIndexAttribute.Value == Canceled ||
                string.IsNullOrEmpty(speedIndexAttribute.Value))
            {
                SpeedIndex = DoubleUndefined;
                return;
            }

            double speedIndex;
            if (double.TryParse(speedIndexAttribute.Value, NumberStyles.Float, AppUtils.NumberFormat, out speedIndex))
                SpeedIndex = speedIndex;
            else
            {
                SpeedIndex = DoubleUndefined;
                AppUtils.LogManager.LogCommonAndTraceMessage("Error while trying to restore cluster's speed test results. Invalid speed index value ({0})",
                    speedIndexAttribute.Value);
            }
        }
        ////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////
        //! Latency operations
        ////////////////////////////////////////////////////////////////////////

        private void CalculateLatency(BackgroundWorker worker)
        {
            // Successful round trips from every ping of every server are pooled. Null slots
            // (failed or not yet run) and non-success statuses such as timeouts are left out.
            var temp = new List<double>();
            for (int vi = 0; vi < _serversCount; ++vi)
            {
                var vpnServer = _servers[vi];
                for (var pi = 0; pi < VpnServer.PingCount; ++pi)
                {
                    if (vpnServer.PingReplies[pi] != null &&
                        vpnServer.PingReplies[pi].Status == IPStatus.Success)
                        temp.Add(vpnServer.PingReplies[pi].RoundtripTime);
                }
            }

            // With no successful reply at all the result is Failed; otherwise the clustered
            // average is rounded to whole milliseconds.
            Latency = temp.Count > 0 ? (int)Math.Round(GetAverageValueCorrected(temp.ToArray())) : IntFailed;
            // Reports 100% for this cluster once Latency has been set.
            worker.ReportProgress(100, _listIndex);
        }
        ////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////
        //! Download operations
        ////////////////////////////////////////////////////////////////////////
        private void CalculateDownloadSpeed(BackgroundWorker worker, int clusterIndex)
        {
            var totalDownloadSpeed = 0.0;
            var notFailedServersCount = 0;
            for (int vi = 0; vi < _serversCount; ++vi)
            {
                var vpnServer = _servers[vi];
                // Skips the codes -3 to -1 (canceled, failed, undefined). DoubleFailed is what every
                // server holds until its download completes.
                if (vpnServer.DownloadSpeed >= DoubleCanceled &&
                    vpnServer.DownloadSpeed <= DoubleUndefined)
                    continue;

                totalDownloadSpeed += vpnServer.DownloadSpeed;
                notFailedServersCount++;
            }

            // Averages only the servers with a real speed; with none, the cluster's speed is
            // Failed. With one measured server, this equals that server's speed.
            DownloadSpeed = notFailedServersCount > 0 ? totalDownloadSpeed / notFailedServersCount : DoubleFailed;
            // Needs a real latency (> 0) and a real speed. Example: 8 Mbit/s at 40 ms gives 8 /
            // 40 * 5000 = 1000.
            SpeedIndex = Latency > 0 && DownloadSpeed > DoubleUndefined ? (DownloadSpeed / Latency) * 5000 : DoubleFailed;
            worker.ReportProgress(100, clusterIndex);
        }
        ////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////
        //! IQR with normal distribution
        ////////////////////////////////////////////////////////////////////////

        // Ищем кластер с наибольшим числом эллементов.
        // Если таких два или больше, выбираем кластер имеющий среднее значение пинга с меньшим значением - наименьший пинг.
        // Если выбрать среднее значение из этого кластера.
        private static double GetAverageValueCorrected(IEnumerable<double> data)
        {
            // Example: pings {40, 41, 42, 80}. With k = 1 the spread ratio is about 0.33, so k
            // rises. If k = 2 gives {40, 41, 42} and {80}, both are tight, the biggest is {40, 41,
            // 42}, and the result is 41 instead of the plain mean 50.75.
            var clusterizationResult = GetValuesClusters(data);
            return GetAverageValueFromBiggestCluster(clusterizationResult);
        }

        private static ClusterizationResult<double> GetValuesClusters(IEnumerable<double> data)
        {
            // Each value becomes a one-dimensional point. k starts at 1 and grows by one until no
            // cluster is spread too widely.
            var clusterization = new KMeanClusterization(new EuclideanDistance());
            var inputData = data.Select(i => new DataItem<double>(new [] {i}, null)).ToList();
            ClusterizationResult<double> clusterizationResult;
            var k = 0;
            do {
                // MakeClusterization is called anew for each k, and only the last result is
                // returned.
                clusterizationResult = clusterization.MakeClusterization(++k, inputData);
            } while (IsClusterizationNootFinished(clusterizationResult));
            return clusterizationResult;
        }

        private static bool IsClusterizationNootFinished(ClusterizationResult<double> clusterizationResult)
        {
            // Each cluster's Value is cast to the list of its points.
            var clusters = clusterizationResult.Clusterization.ToArray().Select(i => (List<DataItem<double>>)i.Value);
            var clustersWithSuperDeviation = clusters.Where(ClusterHasSuperDeviation);
            return clustersWithSuperDeviation.Any();
        }

        private static bool ClusterHasSuperDeviation(List<DataItem<double>> data)
        {
            // Coefficient of variation: population std dev divided by the mean. {40, 42, 80} has
            // mean 54 and std dev about 18.4, so r is about 0.34 and the data is split further.
            // {40, 41, 42} gives about 0.02 and counts as tight.
            // K-means can leave a cluster empty; it has no spread (Average would throw on it).
            if (data.Count == 0) return false;
            var dataArray = data.Select(i => i.Input[0]).ToArray();
            var dataAvg = dataArray.Average();
            // Population deviation: the sum is divided by the count, not by count - 1.
            var dataStdDev = Math.Sqrt(dataArray.Select(i => (i - dataAvg) * (i - dataAvg)).Sum() / dataArray.Count());
            // When every value is 0, r is 0/0 = NaN. The comparison below is then false, so the
            // cluster counts as tight.
            var r = dataStdDev / dataAvg;
            // 0.05 means the deviation may be at most 5% of the mean.
            return r > 0.05;
        }

        private static double GetAverageValueFromBiggestCluster(ClusterizationResult<double> clusterizationResult)
        {
            var clusters = clusterizationResult.Clusterization.ToArray()
                .Select(i => i.Value).ToArray();
            // An empty cluster never wins: the data is non-empty, so the largest count is at least
            // 1.
            var maxCount = clusters.Select(g => g.Count).Max();
            var bigClusters = clusters.Where(g => g.Count == maxCount);
            // Example: two clusters of size 2, {40, 41} and {90, 92}, have means 40.5 and 91, so
            // 40.5 is returned.
            var heighestValues = bigClusters.Select(g => g.Select(gi => gi.Input[0]).Average());
            return heighestValues.Min();
        }
        ////////////////////////////////////////////////////////////////////////
    }
}
