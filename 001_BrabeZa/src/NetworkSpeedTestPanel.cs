/*
 * Runs a two-stage network test over a list of server clusters and shows the results in an
 * owner-drawn list. The latency stage runs in one BackgroundWorker that fills a thread pool with
 * each cluster's procedures. The download stage then runs in a second worker, one cluster at a
 * time. Progress reports update the list rows and the OrderNo of each VpnCluster, and the
 * _vpnClusters array is reordered by OrderNo at several points. Results are saved to an XML file
 * in the app data folder, restored in InitClusterList, posted to a server after a full run, and
 * can be exported as a tab-aligned text file. Cancel is reached from the start/cancel toggle,
 * CancelTesting or loss of network, and sets _cancelPending so the next worker-completed handler
 * stops the chain instead of moving on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BrabeZa
{
    public class NetworkSpeedTestPanel : GenericPanel
    {
        #region Public members

        /// <summary>
        /// {0} receives the time and {1} the date; WaitStageText lowercases the time part before
        /// formatting.
        /// </summary>
        public const string LastTestDateFormat = @"Last speed test: {0:t} {1:d}";
        public const string RunningLatencyTestText = @"Running Latency test...";
        public const string RunningDownloadTestText = @"Running Download Speed test...";
        public const string NetworkNotAvailableText = @"Network is not available";
        public const string SaveFileFilterText = @"txt files (*.txt)|*.txt|All files (*.*)|*.*";
        public const string DefaultFileName = @"NetSpeedTest.txt";
        /// <summary>
        /// Written in this order into the text-file table header, matching the order of the values
        /// in each row built by UserFileAddTableRows.
        /// </summary>
        public readonly string[] ColumnHeaders = { @"Location", @"Latency [ms]", @"Download Speed [Mbps]", @"Speed Index" };
        public const int HeaderLinesCount = 5;
        /// <summary>
        /// Each header prefix ends with a tab, so the values after it line up in the exported text
        /// file.
        /// </summary>
        public const string TimeStampHeader = @"Speed tests run on:	";
        public const string AppVersionHeader = @"App version:	";
        public const string OsVersionHeader = @"OS version:	";
        public const string ClientIpHeader = @"Client IP:	";

        /// <summary>
        /// Combined with AppUtils.AppDataPath by AppSpeedTestResultsFullFileName; the same file is
        /// read on InitClusterList and rewritten on finish or cancel.
        /// </summary>
        public const string AppSpeedTestResultsFileName = @"NetSpeedTest.xml";
        /// <summary>
        /// Attribute on the root element holding the last test time as UTC text in yyyy-MM-dd HH:mm
        /// form, or empty when no date is known.
        /// </summary>
        public const string LastDateAttrName = @"last_date";
        public const string RootElementName = @"network_test_results";

        /// <summary>
        /// Used as the height of the list's image size in InitClusterList, which sets the row
        /// height of the details view.
        /// </summary>
        public const int ClistersListRowHeight = 35;

        /// <summary>
        /// Raised at the end of every Cancel call, whatever the mode, and after the download stage
        /// completes without a pending cancel.
        /// </summary>
        public event EventHandler SpeedTestCompleted;

        #endregion

        #region Private members

        private readonly MainForm _mainForm;
        /// <summary>
        /// Model for the list rows; null until InitClusterList runs. The array is reordered by
        /// OrderNo, so its positions may differ from the list positions, and ListIndex keeps each
        /// cluster's original place.
        /// </summary>
        private VpnCluster[] _vpnClusters;
        private readonly string _appVersion;
        private readonly string _osVersion;
        private readonly string _ip;

        /// <summary>
        /// Cluster elements read from the saved XML; matched to clusters by location in
        /// InitClusterList. Stays null when the file is missing or cannot be read.
        /// </summary>
        private XElement[] _xmlClusters;
        private EMode _mode;
        /// <summary>
        /// Local time of the last test. When null the wait label is empty and the text-file export
        /// does nothing.
        /// </summary>
        private DateTime? _lastTestDate;
        /// <summary>
        /// Created for each latency run in LatencyTest_DoWork and set back to null by
        /// FinishLatencyTest.
        /// </summary>
        private Amib.Threading.SmartThreadPool _threadPool;
        /// <summary>
        /// Set by Cancel. While set, progress reports are ignored and Start returns at once. The
        /// next RunWorkerCompleted clears it and ends the chain.
        /// </summary>
        private bool _cancelPending;
        private readonly BackgroundWorker _latencyWorker;
        private readonly BackgroundWorker _downloadWorker;

        private readonly Color _normalStageLabelColor = Color.DarkGray;
        private readonly Color _alarmStageLabelColor = Color.Red;

        private IContainer components;
        private CustomListView _clusters;
        private ColumnHeader _chLocation;
        private ColumnHeader _chLatency;
        private ColumnHeader _chDownloadSpeed;
        private ColumnHeader _chSpeedIndex;
        private ColumnHeader _chConnect;
        private Label _stageLabel;
        private SpeedTestStartCancelButton _startCancelButton;
        private CustomButton _saveButton;
        private CustomButton _homeButton;

        #endregion

        #region Public properties

        public Button StartCancelButton
        {
            get { return _startCancelButton; }
        }

        public Button HomeButton
        {
            get { return _homeButton; }
        }

        public Button SaveButton
        {
            get { return _saveButton; }
        }

        /// <summary>
        /// Returns null unless more than half of the clusters have a non-negative latency.
        /// Otherwise it returns the lowest latency, with ties broken by the smallest ListIndex. For
        /// example, latencies 40, -1, 25, 25 at indexes 0 to 3 give 3 of 4 measured; the minimum is
        /// 25, so the cluster at index 2 is returned.
        /// </summary>
        public ServerCluster BestLocation
        {
            get
            {
                if (IsLatencyFinished50Percent)
                {
                    int[] latencies = _vpnClusters.Where(c => c.Latency >= 0).Select(c => c.Latency).ToArray();
                    if (latencies.GetLength(0) == 0)
                    {
                        return null;
                    }

                    int minLatency = latencies.Min();
                    var clusterWithMinLatency = _vpnClusters.Where(c => c.Latency == minLatency).OrderBy(c => c.ListIndex).FirstOrDefault();
                    if (clusterWithMinLatency == null)
                    {
                        return null;
                    }

                    return clusterWithMinLatency.ServerCluster;
                }
                return null;
            }
        }

        /// <summary>
        /// True from the Pinging stage until Finished or a cancel; StartCancelTesting and the
        /// network-loss handler use it to decide whether to cancel.
        /// </summary>
        public bool IsTestStarts { get; private set; }

        /// <summary>
        /// Empty when no date is known. Otherwise the time and date are both formatted with
        /// AppUtils.DateTimeFormat, and only the time part is lowercased.
        /// </summary>
        private string WaitStageText
        {
            get
            {
                if(!_lastTestDate.HasValue) return string.Empty;

                var lastTestDateStr = string.Format(AppUtils.DateTimeFormat, @"{0:t}", _lastTestDate).ToLower();
                var lastTestDayStr = string.Format(AppUtils.DateTimeFormat, @"{0:d}", _lastTestDate);
                return string.Format(LastTestDateFormat, lastTestDateStr, lastTestDayStr);
            }
        }

        private string AppSpeedTestResultsFullFileName
        {
            get { return string.Format(@"{0}\{1}", AppUtils.AppDataPath, AppSpeedTestResultsFileName); }
        }

        /// <summary>
        /// Counts a cluster as measured when its latency is zero or more; cancel writes -3. The
        /// test is strict: 2 of 4 gives false and 3 of 5 gives true. With no clusters, 0/0 is NaN
        /// and the comparison is false.
        /// </summary>
        private bool IsLatencyFinished50Percent
        {
            get
            {
                int clusterscount = _vpnClusters.GetLength(0);
                int clustersWithLatency = _vpnClusters.Count(c => c.Latency >= 0);

                return (double)clustersWithLatency / clusterscount > 0.5;
            }
        }

        #endregion

        #region Initialization (constructor and supporting)

        /// <summary>
        /// Builds the designer controls first, because double buffering, fonts and the custom
        /// columns all need _clusters and the buttons to exist. The external IP is read once here
        /// and reused in the text file and in the server post.
        /// </summary>
        public NetworkSpeedTestPanel(MainForm mainForm, string appVersion, string osVersion)
        {
            InitializeComponent();
            SetDoubleBuffering();

            _appVersion = appVersion;
            _osVersion = osVersion;
            _ip = AppUtils.GetExternalIpAddress();

            _homeButton.Font = MainForm.Font10Bold;
            _saveButton.Font = MainForm.Font10Bold;

            _stageLabel.Font = MainForm.Font11Bold;
            _stageLabel.ForeColor = _normalStageLabelColor;

            // The same comparer instance is later adjusted through ColumnIndex and Descending by
            // SortClustersInInitialOrder and Clusters_ColumnClick.
            _clusters.ListViewItemSorter = new ClusterListViewItemComparer();
            _clusters.SmallImageList = new ImageList();
            // Tag is set to true only while the save dialog is open, and is null otherwise.
            _clusters.Tag = null;
            // Custom column indexes 0 to 4 match the five designer ColumnHeaders in the order
            // added in InitializeComponent.
            var listViewNameColumn = new ListViewClusterNameColumn(0);
            var listViewLatencyColumn = new ListViewProgressBarColumn(1, @" ms", false);
            var listViewDownloadSpeedColumn = new ListViewProgressBarColumn(2, @" Mbps", true);
            var idxColumn = new ListViewProgressBarColumn(3, @"", true);
            var listViewConnectButtonColumn = new ListViewConnectButtonColumn(4) {FixedWidth = true};
            listViewConnectButtonColumn.Click += ConnectButtonColumn_Click;

            _clusters.AddColumn(listViewNameColumn);
            _clusters.AddColumn(listViewLatencyColumn);
            _clusters.AddColumn(listViewDownloadSpeedColumn);
            _clusters.AddColumn(idxColumn);
            _clusters.AddColumn(listViewConnectButtonColumn);

            _saveButton.Click += SaveButton_Click;

            _mainForm = mainForm;

            _cancelPending = false;
            IsTestStarts = false;

            // Both workers report progress and accept cancellation. Started from the UI thread,
            // their ProgressChanged and RunWorkerCompleted handlers run on that thread, so they
            // can touch controls directly.
            _latencyWorker = new System.ComponentModel.BackgroundWorker();
            _latencyWorker.WorkerSupportsCancellation = true;
            _latencyWorker.WorkerReportsProgress = true;
            _latencyWorker.DoWork += LatencyTest_DoWork;
            _latencyWorker.RunWorkerCompleted += LatencyTest_RunWorkerCompleted;
            _latencyWorker.ProgressChanged += LatencyTest_ProgressChanged;

            _downloadWorker = new System.ComponentModel.BackgroundWorker();
            _downloadWorker.WorkerSupportsCancellation = true;
            _downloadWorker.WorkerReportsProgress = true;
            _downloadWorker.DoWork += DownloadTest_DoWork;
            _downloadWorker.RunWorkerCompleted += DownloadTest_RunWorkerCompleted;
            _downloadWorker.ProgressChanged += DownloadTest_ProgressChanged;

            // NetworkChange raises this static event on a thread other than the UI thread, so the
            // handler marshals control access with Invoke.
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
        }

        /// <summary>
        /// Rebuilds the list and the model from the given clusters, seeding each row from saved
        /// results when a results file exists. Must run before any test, since Start and the
        /// workers use _vpnClusters.
        /// </summary>
        public void InitClusterList(ServerCluster[] clusters)
        {
            _clusters.Items.Clear();

            // Returns true whenever the file exists, even if reading failed, so _xmlClusters may
            // still be null here; the null-conditional below covers that.
            bool isThereState = RestoreTestResults();

            int clusterscount = clusters.GetLength(0);
            _vpnClusters = new VpnCluster[clusterscount];

            if (clusterscount > 0)
            {
                // The row height follows the small image size, so a 1-pixel-wide image size sets
                // each row to ClistersListRowHeight without drawing any visible image.
                _clusters.SmallImageList.ImageSize = new Size(1, ClistersListRowHeight);

                for (int i = 0; i < clusterscount; ++i)
                {
                    if (isThereState)
                    {
                        // The first saved element whose location attribute starts with the cluster
                        // name supplies that cluster's restored values. With no match, el is null,
                        // as in the no-state branch.
                        var el = _xmlClusters?.FirstOrDefault(c =>
                        {
                            var locationAtt = c.Attribute(@"location");
                            return locationAtt != null && locationAtt.Value.StartsWith(clusters[i].name);
                        });
                        _vpnClusters[i] = new VpnCluster(clusters[i], i, el);
                    }
                    else
                    {
                        _vpnClusters[i] = new VpnCluster(clusters[i], i, null);
                    }

                    // Seeds the sort key from the restored latency so the first Sort orders rows
                    // by saved results.
                    _vpnClusters[i].SetOrderNo(ClusterListViewItem.EMode.Loaded, _vpnClusters[i].Latency);

                    var clusterItem = new ClusterListViewItem(clusters[i], i);
                    clusterItem.SetLatencyColumn(ClusterListViewItem.EMode.Loaded, _vpnClusters[i].Latency);
                    clusterItem.SetDownloadColumn(ClusterListViewItem.EMode.Loaded, _vpnClusters[i].DownloadSpeed);
                    clusterItem.SetSpeedIndexColumn(ClusterListViewItem.EMode.Loaded, _vpnClusters[i].SpeedIndex);
                    clusterItem.ImageIndex = i;
                    clusterItem.Font = MainForm.Font11Bold;
                    clusterItem.ForeColor = Color.FromArgb(255, 112, 112, 112);
                    _clusters.Items.Add(clusterItem);
                }
            }

            _clusters.Sort();

            // Waiting shows the last test date and enables the home and save buttons.
            SetStage(EMode.Waiting);
        }
        #endregion

        /// <summary>
        /// Toggles on IsTestStarts: a running test is cancelled, an idle panel starts one.
        /// </summary>
        public void StartCancelTesting()
        {
            if (IsTestStarts)
            {
                Cancel();
            }
            else
            {
                Start();
            }
        }

        public void CancelTesting()
        {
            Cancel();
        }


        /// <summary>
        /// Returns at once while a cancel is still unwinding. The list is reset to Wait and sorted
        /// by column 1 ascending, and the model is reset and reordered by OrderNo. Only then do the
        /// Pinging stage and the latency worker start.
        /// </summary>
        private void Start()
        {
            if (_cancelPending)
            {
                return;
            }

            SortClustersInInitialOrder();

            SetConnectEnabled(false);
            SortVpnClustersInInitialOrder();
            SetStage(EMode.Pinging);
            _latencyWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Stops the active stage, marks unfinished cells with -3, saves when enough was measured,
        /// restores idle controls and raises SpeedTestCompleted. Outside the Pinging and
        /// Downloading modes it only sets the flag, enables connect and raises the event.
        /// </summary>
        private void Cancel()
        {
            _cancelPending = true;

            switch (_mode)
            {
                case EMode.Pinging:
                    // The pool may be null if the worker has not created it yet or has already
                    // finished.
                    _threadPool?.Cancel();
                    int canceled = 0;
                    for (int i = 0; i < _clusters.Items.Count; ++i)
                    {
                        var clusterListViewItem = (ClusterListViewItem)_clusters.Items[i];
                        // The list may be sorted differently from the array, so the model is found
                        // by the row's OriginalIndex rather than by position.
                        var vpnCluster = _vpnClusters.First(c => c.ListIndex == clusterListViewItem.OriginalIndex);

                        string cur = _clusters.Items[i].SubItems[1].Text;
                        // Rows whose latency text starts with "p" or "w" get -3. Every other row
                        // is counted in canceled, which is then the number of rows left untouched.
                        if (cur.StartsWith(@"p") || cur.StartsWith(@"w"))
                        {
                            clusterListViewItem.SetLatencyColumn(ClusterListViewItem.EMode.Measured, -3);
                            vpnCluster.Latency = -3;
                        }
                        else
                        {
                            ++canceled;
                        }
                        // All download and speed index values are marked -3 here, since the
                        // download stage never ran.
                        clusterListViewItem.SetDownloadColumn(ClusterListViewItem.EMode.Measured, -3.0);
                        vpnCluster.DownloadSpeed = -3.0;

                        clusterListViewItem.SetSpeedIndexColumn(ClusterListViewItem.EMode.Measured, -3.0);
                        vpnCluster.SpeedIndex = -3.0;
                    }

                    // Saves only when at least half the rows were left untouched. For example, 5
                    // of 10 gives 0.5 and saves, while 4 of 10 does not. This is looser than the
                    // strict check in IsLatencyFinished50Percent.
                    if ((double) canceled/_clusters.Items.Count >= 0.5)
                    {
                        _lastTestDate = DateTime.Now;
                        SaveTestResults();
                    }

                    SetStage(EMode.CanceledFromLatencyTest);
                    break;

                case EMode.Downloading:
                    _downloadWorker.CancelAsync();
                    // This branch indexes _vpnClusters by the list position i, relying on the
                    // array having been reordered by OrderNo when the latency stage completed.
                    for (int i = 0; i < _clusters.Items.Count; ++i)
                    {
                        var clusterListViewItem = (ClusterListViewItem)_clusters.Items[i];

                        string cur = _clusters.Items[i].SubItems[2].Text;
                        if (cur.StartsWith(@"p") || cur.StartsWith(@"w"))
                        {
                            clusterListViewItem.SetDownloadColumn(ClusterListViewItem.EMode.Measured, -3.0);
                            _vpnClusters[i].DownloadSpeed = -3.0;

                            clusterListViewItem.SetSpeedIndexColumn(ClusterListViewItem.EMode.Measured, -3.0);
                            _vpnClusters[i].SpeedIndex = -3.0;
                        }
                    }

                    // A cancel during download always stamps the date and saves, so the latency
                    // results already measured are kept.
                    _lastTestDate = DateTime.Now;
                    SaveTestResults();

                    SetStage(EMode.CanceledFromDownloadTest);
                    break;
            }

            SetConnectEnabled(true);

            SpeedTestCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// DoubleBuffered is protected on Control, so reflection is used to switch it on for the
        /// list, which redraws often during progress updates.
        /// </summary>
        private void SetDoubleBuffering()
        {
            var pi = typeof(Control).GetProperty(@"DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(_clusters, true, null);
        }

        /// <summary>
        /// Runs on the latency worker thread. WaitForIdle blocks until every queued item has
        /// finished or been cancelled, so DoWork, and with it RunWorkerCompleted, follows the last
        /// ping.
        /// </summary>
        private void FinishLatencyTest()
        {
            _threadPool.WaitForIdle();
            _threadPool.Shutdown();
            _threadPool.Dispose();
            _threadPool = null;
        }

        #region Test stages (and supporting functions)

        /// <summary>
        /// Puts every cell into Wait mode and sorts by the latency column ascending, so a new run
        /// starts from a known order.
        /// </summary>
        private void SortClustersInInitialOrder()
        {
            for (int i = 0; i < _clusters.Items.Count; ++i)
            {
                var clusterListViewItem = (ClusterListViewItem)_clusters.Items[i];
                clusterListViewItem.SetLatencyColumn(ClusterListViewItem.EMode.Wait, 0);
                clusterListViewItem.SetDownloadColumn(ClusterListViewItem.EMode.Wait, 0);
                clusterListViewItem.SetSpeedIndexColumn(ClusterListViewItem.EMode.Wait, 0);
            }

            var comparer = (ClusterListViewItemComparer)_clusters.ListViewItemSorter;
            comparer.ColumnIndex = 1;

            comparer.Descending = false;
            _clusters.Sort();
        }

        /// <summary>
        /// Resets each model's OrderNo for Wait mode and reorders the array by it, keeping the
        /// model order consistent with the reset list.
        /// </summary>
        private void SortVpnClustersInInitialOrder()
        {
            for (int i = 0; i < _vpnClusters.GetLength(0); ++i)
            {
                _vpnClusters[i].SetOrderNo(ClusterListViewItem.EMode.Wait, 0);
            }

            _vpnClusters = _vpnClusters.OrderBy(c => c.OrderNo).ToArray();
        }


        /// <summary>
        /// Stores the mode first, so the cancel case's comparison on _mode sees the new value. Mode
        /// Start is set on the start/cancel button while a test runs, and Stop when idle.
        /// </summary>
        private void SetStage(EMode mode)
        {
            _mode = mode;

            switch (mode)
            {
                case EMode.Waiting:
                    {
                        _stageLabel.Text = WaitStageText;
                        _homeButton.Enabled = true;
                        _saveButton.Enabled = true;
                    }
                    break;

                case EMode.CanceledFromDownloadTest:
                case EMode.CanceledFromLatencyTest:
                    {
                        IsTestStarts = false;
                        _startCancelButton.Mode = SpeedTestStartCancelButton.EMode.Stop;
                        _stageLabel.Text = WaitStageText;
                        _homeButton.Enabled = true;
                        // Save stays enabled only after a cancel during download; a cancel during
                        // latency disables it.
                        _saveButton.Enabled = _mode == EMode.CanceledFromDownloadTest;
                    }
                    break;

                case EMode.Finished:
                    {
                        IsTestStarts = false;
                        _startCancelButton.Mode = SpeedTestStartCancelButton.EMode.Stop;
                        // A finished run stamps the current time before the label is built, and
                        // SaveTestResults afterwards stores that value.
                        _lastTestDate = DateTime.Now;
                        _stageLabel.Text = WaitStageText;
                        _homeButton.Enabled = true;
                        _saveButton.Enabled = true;
                    }
                    break;

                case EMode.Pinging:
                    {
                        IsTestStarts = true;
                        _startCancelButton.Mode = SpeedTestStartCancelButton.EMode.Start;
                        _stageLabel.Text = RunningLatencyTestText;
                        _homeButton.Enabled = false;
                        _saveButton.Enabled = false;
                        // Every latency cell enters Measuring at 0 before any progress arrives.
                        _clusters.Items.Cast<ClusterListViewItem>().ToList().ForEach(c => c.SetLatencyColumn(ClusterListViewItem.EMode.Measuring, 0));
                    }
                    break;

                // IsTestStarts is left true from Pinging, so a cancel is still possible during
                // download.
                case EMode.Downloading:
                    {
                        _startCancelButton.Mode = SpeedTestStartCancelButton.EMode.Start;
                        _stageLabel.Text = RunningDownloadTestText;
                        _homeButton.Enabled = false;
                        _saveButton.Enabled = false;
                    }
                    break;
            }
        }


        /// <summary>
        /// Shows the alarm text in red while the network is down and returns to the last-test text
        /// in gray when it comes back.
        /// </summary>
        private void SetStageTextOnNetworkAvailabilityChange(bool isAvailable)
        {
            if (isAvailable)
            {
                _stageLabel.Text = WaitStageText;
                _stageLabel.ForeColor = _normalStageLabelColor;
            }
            else
            {
                _stageLabel.Text = NetworkNotAvailableText;
                _stageLabel.ForeColor = _alarmStageLabelColor;
            }
        }


        /// <summary>
        /// The list is owner-drawn, so Invalidate is needed for the connect buttons to redraw with
        /// the new state.
        /// </summary>
        private void SetConnectEnabled(bool enabled)
        {
            for (int i = 0; i < _clusters.Items.Count; ++i)
            {
                var clusterListViewItem = (ClusterListViewItem)_clusters.Items[i];
                clusterListViewItem.ConnectEnabled = enabled;
            }

            _clusters.Invalidate();
        }

        #endregion


        #region Results (restore, save)

        /// <summary>
        /// Returns false only when the file is missing. Any read or parse exception is logged and
        /// the method still returns true, which may leave _xmlClusters null.
        /// </summary>
        private bool RestoreTestResults()
        {
            try
            {
                if (!File.Exists(AppSpeedTestResultsFullFileName))
                {
                    return false;
                }

                var xml = XElement.Load(AppSpeedTestResultsFullFileName);

                var lastDateAtt = xml.Attribute(LastDateAttrName);
                if (lastDateAtt != null && !string.IsNullOrEmpty(lastDateAtt.Value))
                {
                    DateTime lastDate;
                    if (DateTime.TryParse(lastDateAtt.Value, out lastDate))
                    {
                        // The stored text carries no time zone, so TryParse yields an unspecified
                        // kind. ToLocalTime treats that as UTC, which reverses the UTC conversion
                        // done in SaveTestResults.
                        _lastTestDate = lastDate.ToLocalTime();
                    }
                    else
                    {
                        AppUtils.LogManager.LogCommonAndTraceMessage(@"Error while trying to restore network speed test results. Last speed test date/time has invalid format ({0})", lastDateAtt.Value);
                    }
                }
                else
                {
                    AppUtils.LogManager.LogCommonAndTraceMessage(@"Error while trying to restore network speed test results. Last speed test date/time is not found or empty");
                }

                _xmlClusters = xml.Elements(@"cluster").ToArray();
            }
            catch (Exception ex)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Error while trying to restore network speed test results. {0}", ex);
            }

            return true;
        }


        /// <summary>
        /// Writes the root element with last_date and each cluster's result elements in the current
        /// array order, overwriting the file. Errors are only logged.
        /// </summary>
        private void SaveTestResults()
        {
            try
            {
                var xClusters = _vpnClusters.Select(c => c.TestResultXElements);

                var lastTestDate = new XAttribute(LastDateAttrName, (_lastTestDate.HasValue) ? _lastTestDate.Value.ToUniversalTime().ToString(@"yyyy-MM-dd HH:mm") : string.Empty);
                var xdoc = new XDocument(new XElement(RootElementName, lastTestDate, xClusters));
                xdoc.Save(AppSpeedTestResultsFullFileName);
            }
            catch (Exception ex)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Error while trying to save network speed test results. {0}", ex);
            }
        }


        /// <summary>
        /// Does nothing when no test date is known. The whole text is built in memory before
        /// writing, so a failure while formatting writes no file.
        /// </summary>
        private void SaveTestResultsInUserFile(string fileName)
        {
            if (!_lastTestDate.HasValue) return;

            var sb = new StringBuilder();
            try
            {
                UserFileAddFileHeader(sb);
                UserFileAddTableHeader(sb);
                UserFileAddTableRows(sb);

                File.WriteAllText(fileName, sb.ToString());
            }
            catch (Exception ex)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Error while trying to save network speed test results in user file. {0}", ex);
            }
        }

        private void UserFileAddFileHeader(StringBuilder fileText)
        {
            // The timestamp is converted back to UTC and labeled as such, matching the XML file's
            // form.
            fileText.AppendLine(_lastTestDate.HasValue ? string.Format(@"{0}{1:yyyy-MM-dd HH:mm} UTC", TimeStampHeader, _lastTestDate.Value.ToUniversalTime()) : string.Empty);
            fileText.AppendLine($"{AppVersionHeader}win_{_appVersion}");
            fileText.AppendLine($"{OsVersionHeader}win{_osVersion}");
            fileText.AppendLine($"{ClientIpHeader}{_ip}");
        }

        private void UserFileAddTableHeader(StringBuilder fileText)
        {
            fileText.AppendLine();
            // The location header is followed by three tabs so the headers sit over the columns
            // padded by GetTabs.
            fileText.AppendLine($@"{ColumnHeaders[0]}			{ColumnHeaders[1]}	{ColumnHeaders[2]}	{ColumnHeaders[3]}");
            fileText.AppendLine(@"===================================================================================");
        }

        private void UserFileAddTableRows(StringBuilder fileText)
        {
            for (int i = 0; i < _vpnClusters.GetLength(0); ++i)
            {
                // Each row is the name, the padding tabs, the latency, two tabs and the download
                // speed. When the download text is "canceled" two tabs follow instead of three,
                // and the speed index ends the row.
                fileText.AppendLine($@"{_vpnClusters[i].Name}{GetTabs(_vpnClusters[i].Name)}{_vpnClusters[i].LatencyString}		{_vpnClusters[i].DownloadSpeedString}{(_vpnClusters[i].DownloadSpeedString == @"canceled" ? "\t\t" : "\t\t\t")}{_vpnClusters[i].SpeedIndexString}");
            }
        }

        /// <summary>
        /// Pads names to 32 columns, assuming 8-column tab stops. A 5-character name gets four tabs
        /// and a 20-character name gets two. An empty name or one of 32 or more characters gets
        /// none.
        /// </summary>
        private static string GetTabs(string clusterName)
        {
            int length = clusterName.Length;

            if (1 <= length && length < 8) return "\t\t\t\t";
            if (8 <= length && length < 16) return "\t\t\t";
            if (16 <= length && length < 24) return "\t\t";
            if (24 <= length && length < 32) return "\t";
            return "";
        }

        #endregion


        /// <summary>
        /// Skips sending unless more than half of the clusters have a latency. Ping and download
        /// elements from every cluster go under one root with the client IP and are posted as form
        /// fields. Failures are logged and not rethrown.
        /// </summary>
        private void SendTestResultsToServer()
        {
            if (!IsLatencyFinished50Percent)
            {
                return;
            }

            try
            {
                var pings = _vpnClusters.SelectMany(c => c.PingXElements);
                var dls = _vpnClusters.SelectMany(c => c.DownloadXElements);
                // Union is a set operation, so an element that appears in both sequences is sent
                // only once.
                var test = pings.Union(dls);

                var resultXDoc = new XElement(RootElementName, new XAttribute(@"client_ip", _ip), test);

                AppUtils.LogManager.TraceMessage(@"send network speed test results to admin server...");

                string url = AppUtils.GetSpeedTestResultsUrl();

                var httpUtil = new HttpUtil(url);
                httpUtil.AddParameter(@"activation_code", CryptoUtils.GetActivationCode());
                httpUtil.AddParameter(@"os_version", $@"win{MainForm.GetOsInfo()}");
                httpUtil.AddParameter(@"client_version", MainForm.AppVersion);
                httpUtil.AddParameter(@"test_results_xml", resultXDoc.ToString());
                httpUtil.ExecutePost(100000);

                AppUtils.LogManager.TraceMessage(@"network speed test results was sended successfully");
            }
            catch (Exception ex)
            {
                AppUtils.LogManager.LogCommonAndTraceMessage(@"Error while trying to send network speed test results to admin server. {0}", ex);
            }
        }

        #region Background workers handlers

        /// <summary>
        /// Each cluster queues its own latency procedures and reports progress through
        /// _latencyWorker. Start runs them, and FinishLatencyTest blocks this worker thread until
        /// the pool is idle.
        /// </summary>
        private void LatencyTest_DoWork(object sender, DoWorkEventArgs e)
        {
            _threadPool = new Amib.Threading.SmartThreadPool(1000, 15);
            _vpnClusters.ToList().ForEach(c => c.AddCollectLatencyProcsToThreadPool(_threadPool, _latencyWorker));

            _threadPool.Start();

            FinishLatencyTest();
        }

        /// <summary>
        /// UserState carries the cluster's index, and the row is found by OriginalIndex because
        /// sorting moves rows. Reports below 100 show progress; 100 writes the measured latency and
        /// re-sorts the list so finished rows move into place.
        /// </summary>
        private void LatencyTest_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_cancelPending)
            {
                return;
            }

            int clusterIndex = (int)e.UserState;
            int progressPercentage = e.ProgressPercentage;

            var curCluster = _clusters.Items.Cast<ClusterListViewItem>().FirstOrDefault(c => c.OriginalIndex == clusterIndex);
            var curVpnCluster = _vpnClusters[clusterIndex];

            if (curCluster == null)
            {
                throw new ApplicationException("Cluster not found");
            }

            if (progressPercentage < 100)
            {
                curCluster.SetLatencyColumn(ClusterListViewItem.EMode.Measuring, progressPercentage);
                curVpnCluster.SetOrderNo(ClusterListViewItem.EMode.Measuring, progressPercentage);
                return;
            }
            
            int latency = _vpnClusters[clusterIndex].Latency;
            curCluster.SetLatencyColumn(ClusterListViewItem.EMode.Measured, latency);
            curVpnCluster.SetOrderNo(ClusterListViewItem.EMode.Measured, latency);

            // Each finished measurement triggers a sort, so the order updates as results arrive.
            _clusters.Sort();
        }

        /// <summary>
        /// The array is reordered by OrderNo before the cancel check, so after a cancel its order
        /// still follows the latest sort keys. Otherwise the download stage starts.
        /// </summary>
        private void LatencyTest_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _vpnClusters = _vpnClusters.OrderBy(c => c.OrderNo).ToArray();

            if (_cancelPending)
            {
                _cancelPending = false;
                return;
            }

            SetStage(EMode.Downloading);
            _downloadWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Measures clusters one at a time in array order, passing the position i for progress
        /// reports. It stops at the first one that reports cancellation, which marks the worker
        /// result as cancelled.
        /// </summary>
        private void DownloadTest_DoWork(object sender, DoWorkEventArgs e)
        {
            int clusterscount = _vpnClusters.GetLength(0);

            for (int i = 0; i < clusterscount; ++i)
            {
                bool canceled = _vpnClusters[i].MeasureDowloadSpeed(_downloadWorker, i);

                if (canceled)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// The reported index is used directly as the list row position, relying on the list and
        /// the array sharing the same order during download.
        /// </summary>
        private void DownloadTest_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_cancelPending)
            {
                return;
            }

            int clusterIndex = (int)e.UserState;
            int progressPercentage = e.ProgressPercentage;

            var curCluster = (ClusterListViewItem)_clusters.Items[clusterIndex];

            if (progressPercentage < 100)
            {
                curCluster.SetDownloadColumn(ClusterListViewItem.EMode.Measuring, progressPercentage);
                return;
            }

            curCluster.SetDownloadColumn(ClusterListViewItem.EMode.Measured, _vpnClusters[clusterIndex].DownloadSpeed);
            curCluster.SetSpeedIndexColumn(ClusterListViewItem.EMode.Measured, _vpnClusters[clusterIndex].SpeedIndex);
        }

        /// <summary>
        /// After a pending cancel it only clears the flag, since Cancel has already updated the
        /// controls. Otherwise SetStage stamps the date before the save, then results are sent,
        /// connect is enabled and the event is raised.
        /// </summary>
        private void DownloadTest_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_cancelPending)
            {
                _cancelPending = false;
                return;
            }

            SetStage(EMode.Finished);
            SaveTestResults();
            SendTestResultsToServer();

            SetConnectEnabled(true);

            SpeedTestCompleted?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Starts a connection only when the row's connect button is enabled, so clicks during a
        /// test do nothing.
        /// </summary>
        private void ConnectButtonColumn_Click(object sender, ListViewColumnMouseEventArgs e)
        {
            var curCluster = (ClusterListViewItem)e.Item;
            if (curCluster.ConnectEnabled) _mainForm.StartConnecting(curCluster.Cluster, true);
        }

        /// <summary>
        /// Tag is true only for the time the dialog is shown and is reset to null afterwards.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            _clusters.Tag = true;
            var dlg = new SaveFileDialog { Filter = SaveFileFilterText, FileName = DefaultFileName };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                SaveTestResultsInUserFile(dlg.FileName);
            }
            _clusters.Tag = null;
        }


        /// <summary>
        /// Ignored during an active stage and for the connect column. Clicking the current column
        /// flips the direction; a new column sorts ascending for location and latency and
        /// descending for download and speed index. The array is then reordered by OrderNo.
        /// </summary>
        private void Clusters_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (_mode == EMode.Pinging || _mode == EMode.Downloading || e.Column > 3)
            {
                return;
            }

            var comparer = (ClusterListViewItemComparer)_clusters.ListViewItemSorter;
            int comparerColumn = comparer.ColumnIndex;
            int clickedColumn = e.Column;
            if (comparerColumn == clickedColumn)
            {
                comparer.Descending = !comparer.Descending;
            }
            else
            {
                comparer.ColumnIndex = clickedColumn;
                comparer.Descending = e.Column > 1;
            }
            _clusters.Sort();

            _vpnClusters = _vpnClusters.OrderBy(c => c.OrderNo).ToArray();
            _clusters.Refresh();
        }

        /// <summary>
        /// Losing the network during a test cancels it on the UI thread. The label and start button
        /// always follow availability, so a test can't start while offline.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (!e.IsAvailable && IsTestStarts)
            {
                if (InvokeRequired)
                {
                    Invoke((MethodInvoker)Cancel);
                }
                else
                {
                    Cancel();
                }
            }

            if (_stageLabel.InvokeRequired)
            {
                _stageLabel.Invoke((MethodInvoker)(() => SetStageTextOnNetworkAvailabilityChange(e.IsAvailable)));
            }
            else
            {
                SetStageTextOnNetworkAvailabilityChange(e.IsAvailable);
            }

            if (_startCancelButton.InvokeRequired)
            {
                _startCancelButton.Invoke((MethodInvoker)(() => _startCancelButton.Enabled = e.IsAvailable));
            }
            else
            {
                _startCancelButton.Enabled = e.IsAvailable;
            }
        }

        #region Component designer

        /// <summary>
        /// Disposes the designer container, which owns the start button and the list created with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The five column headers added here set the column indexes used by the
        /// custom columns and by the Clusters_ColumnClick limit. The label text is replaced by
        /// SetStage.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _homeButton = new CustomButton();
            _saveButton = new CustomButton();
            _startCancelButton = new SpeedTestStartCancelButton(components);
            _stageLabel = new Label();
            _clusters = new CustomListView(components);
            _chLocation = new ColumnHeader();
            _chLatency = new ColumnHeader();
            _chDownloadSpeed = new ColumnHeader();
            _chSpeedIndex = new ColumnHeader();
            _chConnect = new ColumnHeader();
            SuspendLayout();

            _homeButton.BackColor = Color.Transparent;
            _homeButton.ButtonType = CustomButton.BtnType.TinyGray;
            _homeButton.Font = new Font(@"Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, 204);
            _homeButton.Image = Resource.LeftArrow;
            _homeButton.ImageToTextGap = 7;
            _homeButton.ImageVerticalOffset = 10;
            _homeButton.Location = new Point(30, 5);
            _homeButton.Name = @"_homeButton";
            _homeButton.Size = new Size(75, 24);
            _homeButton.TabIndex = 43;
            _homeButton.Text = @"home";
            _homeButton.UseVisualStyleBackColor = false;

            _saveButton.BackColor = Color.Transparent;
            _saveButton.ButtonType = CustomButton.BtnType.TinyGray;
            _saveButton.Font = new Font(@"Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, 204);
            _saveButton.ImageToTextGap = 4;
            _saveButton.ImageVerticalOffset = 0;
            _saveButton.Location = new Point(111, 5);
            _saveButton.Name = @"_saveButton";
            _saveButton.Size = new Size(138, 24);
            _saveButton.TabIndex = 42;
            _saveButton.Text = @"save results to file";
            _saveButton.UseVisualStyleBackColor = false;

            _startCancelButton.BackColor = Color.Transparent;
            _startCancelButton.Font = new Font(@"Arial", 11.5F, FontStyle.Bold);
            _startCancelButton.ForeColor = Color.White;
            _startCancelButton.Location = new Point(581, 2);
            _startCancelButton.Mode = SpeedTestStartCancelButton.EMode.Stop;
            _startCancelButton.Name = @"_startCancelButton";
            _startCancelButton.Size = new Size(160, 30);
            _startCancelButton.TabIndex = 41;
            _startCancelButton.Text = @"speedTestStartCancelButton1";
            _startCancelButton.UseVisualStyleBackColor = false;

            _stageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _stageLabel.AutoSize = true;
            _stageLabel.Font = new Font(@"Arial Narrow", 11F, FontStyle.Bold);
            _stageLabel.ForeColor = Color.DarkGray;
            _stageLabel.Location = new Point(327, 8);
            _stageLabel.Name = @"_stageLabel";
            _stageLabel.Size = new Size(204, 20);
            _stageLabel.TabIndex = 4;
            _stageLabel.Text = @"Last speed test: 22:00 22/12/2022";

            _clusters.Activation = ItemActivation.OneClick;
            _clusters.Columns.AddRange(new[] { _chLocation, _chLatency, _chDownloadSpeed, _chSpeedIndex, _chConnect });
            _clusters.Font = new Font(@"Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            _clusters.Location = new Point(0, 38);
            _clusters.LockColumnSize = true;
            _clusters.Name = @"_clusters";
            _clusters.OwnerDraw = true;
            _clusters.Size = new Size(740, 462);
            _clusters.TabIndex = 0;
            _clusters.UseCompatibleStateImageBehavior = false;
            _clusters.View = View.Details;
            _clusters.ColumnClick += Clusters_ColumnClick;

            _chLocation.Text = @"Location";
            _chLocation.Width = 230;

            _chLatency.Text = @"Latency";
            _chLatency.TextAlign = HorizontalAlignment.Center;
            _chLatency.Width = 150;

            _chDownloadSpeed.Text = @"Download Speed";
            _chDownloadSpeed.TextAlign = HorizontalAlignment.Center;
            _chDownloadSpeed.Width = 150;

            _chSpeedIndex.Text = @"Speed Index";
            _chSpeedIndex.TextAlign = HorizontalAlignment.Center;
            _chSpeedIndex.Width = 100;

            _chConnect.Text = @"";
            _chConnect.Width = 75;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(_homeButton);
            Controls.Add(_saveButton);
            Controls.Add(_startCancelButton);
            Controls.Add(_stageLabel);
            Controls.Add(_clusters);
            Name = @"NetworkSpeedTestPanel";
            Size = new Size(753, 510);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Stage of the panel, set only through SetStage; Pinging and Downloading block column
        /// sorting and drive Cancel's branches.
        /// </summary>
        private enum EMode
        {
            Waiting,
            Pinging,
            Downloading,
            Finished,
            CanceledFromLatencyTest,
            CanceledFromDownloadTest
        }
    }
}
