/*
 * Constructs the form and holds its public helpers. The constructor works in a fixed order: test
 * mode, then fonts and icons, then controls, the data folder, managers, panels and DNS helpers,
 * and last the power-event subscription that FormClosed removes. FontCoeff must exist before the
 * label and button fonts are scaled. StartConnecting is the entry to a connection: it marks the
 * connection as running, updates the labels and hands the work to a BackgroundWorker running
 * ConnectWorker_DoWork. The cluster properties filter the config manager's lists by the current
 * protocol.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DotRas;
using BrabeZa.Managers;
using BrabeZa.Properties;
using HtmlRenderer;
using Ionic.Zip;
using Microsoft.Win32;

namespace BrabeZa
{
    public partial class MainForm : Form
    {
        public MainForm(EUnitsTestMode unitsTestMode = EUnitsTestMode.None)
        {
            _isAppStarting = true;

            EUnitsTestMode testModeFromSettings = AppUtils.GetUnitsTestMode();
            // An explicit test mode wins over the one in settings; CryptoUtils and
            // ActivationManager below receive the argument itself.
            _unitsTestMode = unitsTestMode == EUnitsTestMode.None ? testModeFromSettings : unitsTestMode;

            CryptoUtils.SetTestMode(unitsTestMode);

            LoadPrivateFonts();
            LoadIcons();

            _heartBeat.Elapsed += HeartBeat_Elapsed;
            // Heartbeat ticks are raised on the UI thread.
            _heartBeat.SynchronizingObject = this;

            InitializeComponent();

            // These designer fonts are in points and so grow with system DPI; multiplying by
            // FontCoeff keeps their pixel size. Example at 120 DPI: 10 pt × 0.8 = 8 pt, which
            // renders at 8 × 120 / 72 ≈ 13.3 px, the same as 10 pt at 96 DPI.
            _userMessageLabel.Font = new Font(_userMessageLabel.Font.FontFamily,
                _userMessageLabel.Font.Size * FontCoeff, _userMessageLabel.Font.Style);
            _userMessageButton.Font = new Font(_userMessageButton.Font.FontFamily,
                _userMessageButton.Font.Size * FontCoeff, _userMessageButton.Font.Style);

            // The title becomes the designer text plus " v" and the version.
            _titleText = string.Format("{0} v{1}", Text, AppVersion);
            Text = _titleText;

            systrayIcon.BalloonTipText = @"BrabeZa disconnected. Click here to reconnect.";
            systrayIcon.BalloonTipClicked += (s, e) => ShowAppForm();
            systrayIcon.Icon = Resource.disconnected;
            SetMainFormIcon(DisconnectedIcon);

            string exePath = Application.ExecutablePath;

            AppBinDir = System.IO.Path.GetDirectoryName(exePath);

            AppBaseDir = System.IO.Path.GetDirectoryName(AppBinDir);

            DeviceId = FingerPrint.Value();
            // Per-user roaming application data folder; CreateDirectory does nothing if it already
            // exists.
            AppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\BrabeZa";

            System.IO.Directory.CreateDirectory(AppDataDir);

            InitConnectionProblemSolvers();

            _l2TpProgressNotifier.ProgressUpdated += (s, e) => { _connectingPanel.ProgressValue = e.Percent; };
            _activationManager = new ActivationManager(AppDataDir,
                unitsTestMode == EUnitsTestMode.None
                    ? EUnitsTestMode.None
                    : EUnitsTestMode.UseRemoteActivationUrl);

            _configManager = new ConfigManager(AppDataDir);
            _configManager.ClusterListChangedEvent += ConfigManager_ClusterListChangedEvent;
            _configManager.ClusterDownloadingStartedEvent += ConfigManager_ClusterDownloadingStartedEvent;
            _configManager.NetworkNotAvailableEvent += (s, e) => ShowNetworkNotAvailableErrorView();

            _notConnectedPanel = new NotConnectedPanel(this, _unitsTestMode);
            _connectingPanel = new ConnectingPanel();
            _connectedPanel = new ConnectedPanel();
            _connectionErrorPanel = new ConnectionErrorPanel();
            _optionsPanel = new OptionsPanel();
            _simultaneousErrorPanel = new SimultaneousErrorPanel();
            _speedTestPanel = new NetworkSpeedTestPanel(this, _appVersion, GetOsInfo());
            _disconnectingPanel = new DisconnectingPanel();
            _subscriptionExpiredPanel = new SubscriptionExpiredPanel();
            _fraudsterDetectedPanel = new FraudsterPanel();
            _smartDnsInfoPanel = new SmartDnsInfoPanel();
            _smartDnsEnabledPanel = new SmartDnsEnabledPanel();
            _smartDnsFailedPanel = new SmartDnsFailedPanel();

            _routeTableManager = new RouteTableManager();
            _routeTableManager.RouteTableFailed += RouteTableManager_RouteTableFailed;

            _dnsUtils = new DnsUtils();
            _dnsLeakManager = new DnsLeakManager(_dnsUtils);
            _smartDnsManager = new SmartDnsManager(_dnsUtils);
            _smartDnsManager.DnsSettingsResetted += SmartDnsManager_DnsSettingsResetted;

            // DNS leak protection left on by an earlier session is released at startup, unless
            // smart DNS is in use.
            if (!_smartDnsManager.IsSmartDnsUsed && _dnsLeakManager.IsDnsLeaksPrevented)
            {
                _dnsLeakManager.ReleaseDnsLeaks();
            }

            if (_unitsTestMode == EUnitsTestMode.AutoReconnect)
            {
                // Three minutes: 3 × 60 × 1000 ms.
                _disconnectTimer = new System.Timers.Timer
                {
                    Interval = 3 * 60 * 1000
                };
                _disconnectTimer.Elapsed += DisconnectTimer_Elapsed;
            }

            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        }

        public static string AppVersion
        {
            get
            {
                return _appVersion;
            }
        }

        /// <summary>
        /// Best location in order of preference: the speed test result, then the config's best
        /// location, then the first recommended cluster, then the first cluster; null if there are
        /// none. Both lists are filtered by protocol.
        /// </summary>
        public ServerCluster BestLocation
        {
            get { return _speedTestPanel.BestLocation ?? _configManager.BestLocation ?? (RecommendedClusters.Count > 0 ? RecommendedClusters[0] : AllClusters.Count > 0 ? AllClusters[0] : null); }
        }

        /// <summary>
        /// Clusters supporting the current protocol (udp in auto mode), sorted by ascending
        /// sort_order and rebuilt on each read.
        /// </summary>
        private System.Collections.Generic.List<ServerCluster> AllClusters
        {
            get
            {
                return _configManager.Clusters
                    .Where(c => c.IsProtocolSupports(_useAutoProtocol ? ServerProtocol.udp : _vpnProtocol))
                    .OrderBy(c => c.sort_order)
                    .ToList();
            }
        }

        private System.Collections.Generic.List<ServerCluster> RecommendedClusters
        {
            get
            {
                return _configManager.RecommendedClusters
                    .Where(c => c.IsProtocolSupports(_useAutoProtocol ? ServerProtocol.udp : _vpnProtocol))
                    .OrderBy(c => c.sort_order)
                    .ToList();
            }
        }

        /// <summary>
        /// Returns the OS version string, or "unknown" off Windows NT. As a side effect it sets
        /// IsWinXp for major version 5 and IsWin7 for major 6 with a non-zero minor, e.g. 6.1.
        /// </summary>
        public static string GetOsInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;

            if (os.Platform != PlatformID.Win32NT) return "unknown";

            switch (vs.Major)
            {
                case 5:
                    IsWinXp = true;
                    break;
                case 6:
                    if (vs.Minor != 0)
                    {
                        IsWin7 = true;
                    }
                    break;
            }

            return vs.ToString();
        }

        public void ShowNotConnectedOrSpeedTestPanel()
        {
            ShowView(_connectFromSpeedTest ? View.SpeedTest : View.NotConnected);
        }

        public void ShowOptionsPanel()
        {
            ShowView(View.Options);
        }

        /// <summary>
        /// Entry point for a connection; a call while one is running is ignored. The common log is
        /// cleared so a saved log covers just this attempt. Offline, only the network error view is
        /// shown. Otherwise the connection is marked as running, the cluster labels and view are
        /// set, and a cancellable worker runs ConnectWorker_DoWork.
        /// </summary>
        public void StartConnecting(ServerCluster cluster, bool connectFromSpeedTest = false)
        {
            if (_connectionInProgress) return;

            _connectFromSpeedTest = connectFromSpeedTest;

            AppUtils.LogManager.ClearCommonLog();
            if (AppUtils.IsNetworkOnline)
            {
                _connectionInProgress = true;
                // Status starts as Disconnected, one of the statuses Disconnect's RAS branch acts
                // on during the attempt.
                _vpnStatus = VpnStatus.Disconnected;

                InitClusterLabel(cluster);

                ShowView(View.Connecting);
                _connectingPanel.ProgressValue = 0;

                LogCommonInfo();

                _connectWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
                _connectWorker.DoWork += ConnectWorker_DoWork;
                _connectWorker.RunWorkerAsync();
            }
            else
            {
                ShowNetworkNotAvailableErrorView();
            }
        }

        /// <summary>
        /// Shows the window, undoes a minimize with ShowWindow and SwRestore, and brings it to the
        /// front.
        /// </summary>
        public void ShowAppForm()
        {
            Visible = true;
            ShowWindow(Handle, SwRestore);
            SetForegroundWindow(Handle);
            BringToFront();
        }

        /// <summary>
        /// Marshals to the UI thread when called from a worker.
        /// </summary>
        public void SetMainFormIcon(Icon icon)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => SetMainFormIcon(icon)));
                return;
            }

            Icon = icon;
        }

        // ReSharper disable once RedundantOverridenMember
        protected override void OnResize(EventArgs e)
        {
            // Repaints after returning to normal size so the background image is redrawn.
            base.OnResize(e);

            if (WindowState == FormWindowState.Normal)
            {
                Invalidate();
            }
        }

        public void ShowNetworkNotAvailableErrorView()
        {
            ShowAppAndHideTrayIcon();
            ShowView(View.ConnectionError, ConnectionErrorPanel.Error.NetworkNotAvailable);
        }

        #region Init Controls
        /// <summary>
        /// Maps the three TAP fault events to their solvers.
        /// </summary>
        private void InitConnectionProblemSolvers()
        {
            _connProblemSolversMap.Add(EOvpnEventType.NoTapDriver, new NoTapDriverSolver());
            _connProblemSolversMap.Add(EOvpnEventType.InvalidTapDriverVersion, new InvalidTapDriverSolver());
            _connProblemSolversMap.Add(EOvpnEventType.TapDeviceInUse, new AllTapDevicesInUseSolver());
        }
        #endregion Init Controls

        #region Init helpers
        /// <summary>
        /// Builds the shared fonts. When the resource is present and the runtime is not Mono, both
        /// embedded fonts are loaded and the first family is used. FontCoeff is 96 over the
        /// system's vertical DPI, e.g. 0.8 at 120 DPI.
        /// </summary>
        private static void LoadPrivateFonts()
        {
            // Private fonts break libgdiplus (Mono), and no font archive ships with this build: a
            // system family stands in for them there.
            FontFamily family = Resource.mpr != null && Type.GetType("Mono.Runtime") == null ? null : new FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif);
            if (family == null)
            {
                LoadFontFromByteArray(Resource.mpr);
                LoadFontFromByteArray(Resource.mprb);
                family = PrivateFonts.Families[0];
            }


            Point systemDpi = AppUtils.GetSystemDpi();
            FontCoeff = 96f / systemDpi.Y;

            // Sizes are in pixels, so these fonts do not scale with DPI. Each size is close to the
            // number in its name times 96/72, e.g. 9 × 96 / 72 = 12 for Font9.
            Font9 = new Font(family, 11.99997f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font9Bold = new Font(family, 11.99997f, FontStyle.Bold, GraphicsUnit.Pixel);
            Font9BoldUnderline = new Font(family, 11.99997f, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Pixel);

            Font10 = new Font(family, 13.333301f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font10Bold = new Font(family, 13.333301f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font105 = new Font(family, 13.999966f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font105Bold = new Font(family, 13.999966f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font11 = new Font(family, 14.666631f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font11Bold = new Font(family, 14.666631f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font12 = new Font(family, 15.99996f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font12Bold = new Font(family, 15.99996f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font13 = new Font(family, 17.33329f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font13Bold = new Font(family, 17.33329f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font132 = new Font(family, 17.599957f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font132Bold = new Font(family, 17.599957f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font14 = new Font(family, 18.66662f, FontStyle.Regular, GraphicsUnit.Pixel);

            Font16 = new Font(family, 21.33328f, FontStyle.Regular, GraphicsUnit.Pixel);

            Font17 = new Font(family, 22.66661f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font17Bold = new Font(family, 22.66661f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font18 = new Font(family, 23.99994f, FontStyle.Regular, GraphicsUnit.Pixel);
            Font18Bold = new Font(family, 23.99994f, FontStyle.Bold, GraphicsUnit.Pixel);

            Font19 = new Font(family, 25.333271f, FontStyle.Regular, GraphicsUnit.Pixel);

            // Registers the private families with the HTML renderer; on the fallback path the
            // collection is empty and nothing is added.
            foreach (var fontFamily in PrivateFonts.Families)
            {
                HtmlRender.AddFontFamily(fontFamily);
            }
        }

        private static void LoadIcons()
        {
            MainIcon = Resource.brabeza_small;
            ConnectedIcon = Resource.connected_new;
            DisconnectedIcon = Resource.disconnected_new;
            SmartDnsIcon = Resource.smart_dns;
        }

        /// <summary>
        /// Unzips the first entry of a zipped font resource into memory and adds it to
        /// PrivateFonts.
        /// </summary>
        private static void LoadFontFromByteArray(byte[] array)
        {
            ZipFile reader = ZipFile.Read(new System.IO.MemoryStream(array));
            var zipEntry = reader[0];

            // The stream's capacity is set to the uncompressed size, so GetBuffer returns an array
            // of that length holding the font.
            System.IO.MemoryStream stream = new System.IO.MemoryStream((int)zipEntry.UncompressedSize);
            zipEntry.Extract(stream);

            byte[] buffer = stream.GetBuffer();

            // The data is copied to unmanaged memory that the GC cannot move or free, and it is
            // kept for the lifetime of the static font collection.
            IntPtr pointer = Marshal.AllocCoTaskMem(buffer.Length);
            Marshal.Copy(buffer, 0, pointer, buffer.Length);
            PrivateFonts.AddMemoryFont(pointer, buffer.Length);
        }
        #endregion
    }
}
