/*
 * Declares the form's shared state: the view and status enums, connection timeouts and attempt
 * limits, and the tables that map saved protocol names to protocols. It also holds the wait
 * handles the connect worker and event handlers use to hand off each attempt, plus fonts, icons
 * and paths set once at startup. Many connection fields are read and written from both the UI
 * thread and worker threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DotRas;
using BrabeZa.Managers;

namespace BrabeZa
{
    public partial class MainForm
    {
        public enum View
        {
            /// <summary>
            /// First value and default, so _currentView starts as Dummy and the first ShowView for
            /// a real view is not skipped as a repeat.
            /// </summary>
            Dummy,
            NotConnected,
            Connecting,
            Connected,
            ConnectionError,
            Options,
            SimultaneousError,
            SpeedTest,
            Disconnecting,
            SubscriptionExpired,
            Fraudster,
            SmartDnsInfo,
            SmartDnsEnabled,
            SmartDnsFailed
        }

        public enum VpnStatus
        {
            Disconnected,
            Connecting,
            Connected,
            Error,
            Timeout,
            FixingProblem
        }

        // ReSharper disable InconsistentNaming
        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        // ReSharper restore InconsistentNaming

        private const int SwRestore = 9;

        /// <summary>
        /// Attempt timeouts in milliseconds: 90 s for tcp servers, 30 s for every other protocol.
        /// </summary>
        private readonly int _tcpConnectionTimeout = 90000;
        private readonly int _udpConnectionTimeout = 30000;
        /// <summary>
        /// Attempts per protocol when auto mode is off.
        /// </summary>
        private const int MaxPrimaryConnectAttempt = 3;
        /// <summary>
        /// Reconnect attempts after a dropped session; the Connected handler restarts the count.
        /// </summary>
        private const int MaxReconnectAfterDisconnectAttempt = 10;
        /// <summary>
        /// Limits passed to OptionallyTruncateText for the user message and its button.
        /// </summary>
        private readonly int PerUserMsgTextMaxLen = 166;
        private readonly int PerUserBtnTextMaxLen = 15;
        /// <summary>
        /// The constructor's argument, or the value from settings when that argument is None.
        /// </summary>
        private EUnitsTestMode _unitsTestMode;
        private EUsageManagerResult _usageMgrResult;
        private string _perUserMsgText;
        private string _perUserBtnText;
        private string _perUserMsgUrl;
        private bool _perUserMsgVisibility;

        private static readonly PrivateFontCollection PrivateFonts = new PrivateFontCollection();

        /// <summary>
        /// Set by LoadPrivateFonts.
        /// </summary>
        public static Font Font9;
        public static Font Font9Bold;
        public static Font Font9BoldUnderline;
        public static Font Font10;
        public static Font Font10Bold;
        public static Font Font105;
        public static Font Font105Bold;
        public static Font Font11;
        public static Font Font11Bold;
        public static Font Font12;
        public static Font Font12Bold;
        public static Font Font13;
        public static Font Font13Bold;
        public static Font Font132;
        public static Font Font132Bold;
        public static Font Font14;
        public static Font Font16;
        public static Font Font17;
        public static Font Font17Bold;
        public static Font Font18;
        public static Font Font18Bold;
        public static Font Font19;

        /// <summary>
        /// Parallel arrays: entry j of _autoMaxAttempts is the attempt limit for entry j of
        /// _autoProtocols, e.g. 3 for udp and 1 for sstp. pptp_l2tp_ipsec is tried as L2TP and
        /// pptp_ipsec as PPTP.
        /// </summary>
        private readonly int[] _autoMaxAttempts = { 3, 3, 1, 1, 1 };
        private readonly ServerProtocol[] _autoProtocols = { ServerProtocol.udp, ServerProtocol.tcp, ServerProtocol.pptp_l2tp_ipsec, ServerProtocol.sstp, ServerProtocol.pptp_ipsec };
        public static string AppDataDir = "";
        public static string AppBinDir = "";
        public static string AppBaseDir = "";
        private static string _appVersion = "3.626";
        public static float FontCoeff;
        public static string DeviceId;
        public static Icon MainIcon;
        public static Icon ConnectedIcon;
        public static Icon DisconnectedIcon;
        public static Icon SmartDnsIcon;
        public static WebProxy WebProxy;
        /// <summary>
        /// Protocols handled by the proxy; every other protocol is dialed through RAS.
        /// </summary>
        public static readonly List<ServerProtocol> OpenVpnProtocols = new List<ServerProtocol> { ServerProtocol.tcp, ServerProtocol.udp };

        /// <summary>
        /// Maps the saved Protocol setting to a protocol, and ProtocolToNameMap is its inverse.
        /// Neither contains pptp_l2tp_ipsec, which is stored as "pptp" or "l2tp" by the PPTP flag.
        /// </summary>
        public static readonly Dictionary<string, ServerProtocol> ProtocolsMap = new Dictionary<string, ServerProtocol>
        {
            {"tcp", ServerProtocol.tcp},
            {"udp", ServerProtocol.udp},
            {"l2tp", ServerProtocol.l2tp_ipsec},
            {"sstp", ServerProtocol.sstp},
            {"pptp", ServerProtocol.pptp_ipsec},
            {"auto", ServerProtocol.auto},
        };

        public static readonly Dictionary<ServerProtocol, string> ProtocolToNameMap = new Dictionary<ServerProtocol, string>
        {
            {ServerProtocol.tcp, "tcp"},
            {ServerProtocol.udp, "udp"},
            {ServerProtocol.l2tp_ipsec, "l2tp"},
            {ServerProtocol.sstp, "sstp"},
            {ServerProtocol.pptp_ipsec, "pptp"},
            {ServerProtocol.auto, "auto"}
        };


        private readonly ActivationManager _activationManager;

        private readonly ConfigManager _configManager;
        private readonly OvpnProxy _ovpnProxy = new OvpnProxy();

        private ServerCluster _currentCluster;
        private Server _currentServer;
        /// <summary>
        /// With _vpnProtocol at pptp_l2tp_ipsec, true dials PPTP and false dials L2TP.
        /// </summary>
        private bool _usePptpProtocol;
        private View _currentView;

        public static bool IsWin7 = false;
        public static bool IsWinXp = false;
        /// <summary>
        /// Filled by InitConnectionProblemSolvers.
        /// </summary>
        private readonly Dictionary<EOvpnEventType, IProblemSolver> _connProblemSolversMap =
            new Dictionary<EOvpnEventType, IProblemSolver>();

        /// <summary>
        /// The defaults mean auto mode, with udp standing in for it in cluster filtering.
        /// </summary>
        private ServerProtocol _vpnProtocol = ServerProtocol.udp;
        private bool _useAutoProtocol = true;

        private BackgroundWorker _connectWorker;
        /// <summary>
        /// One-shot attempt timeout, recreated by each ConnectToServer.
        /// </summary>
        private System.Threading.Timer _connectionTimeoutTimer;
        private readonly System.Timers.Timer _heartBeat = new System.Timers.Timer();
        private UsageManager _usageManager;
        private RasConnection _rasConnection;
        private BackgroundWorker _rasHangUpWorker;
        /// <summary>
        /// Manual-reset. ConnectToServer resets it and waits; event handlers and the hang-up worker
        /// set it to end an attempt, and it stays set until the next reset.
        /// </summary>
        private readonly EventWaitHandle _connectionSemaphore = new EventWaitHandle(false, EventResetMode.ManualReset);

        private readonly NotConnectedPanel _notConnectedPanel;
        private readonly ConnectingPanel _connectingPanel;
        private readonly ConnectedPanel _connectedPanel;
        private readonly ConnectionErrorPanel _connectionErrorPanel;
        private readonly SimultaneousErrorPanel _simultaneousErrorPanel;
        private readonly NetworkSpeedTestPanel _speedTestPanel;
        private readonly DisconnectingPanel _disconnectingPanel;
        private readonly SubscriptionExpiredPanel _subscriptionExpiredPanel;
        private readonly OptionsPanel _optionsPanel;
        private readonly FraudsterPanel _fraudsterDetectedPanel;
        private readonly SmartDnsInfoPanel _smartDnsInfoPanel;
        private readonly SmartDnsEnabledPanel _smartDnsEnabledPanel;
        private readonly SmartDnsFailedPanel _smartDnsFailedPanel;
        private VpnStatus _vpnStatus = VpnStatus.Disconnected;
        private bool _subscriptionExpired;
        private bool _fraudsterDetected;
        /// <summary>
        /// True from StartConnecting until the connect worker finishes; while set, StartConnecting
        /// returns at once.
        /// </summary>
        private bool _connectionInProgress;
        /// <summary>
        /// Mirrors the cancel button's disabled state; see SetConnetingCancelButtonEnabled.
        /// </summary>
        private bool _disconnectionInProgress;
        private bool _exitPending;
        /// <summary>
        /// Shared connect state machine, written by the connect loops, Disconnect and the event
        /// handlers.
        /// </summary>
        private EConnectStage _connectStage = EConnectStage.None;
        private int _primaryConnectAttempt;
        /// <summary>
        /// -1 after a successful connection, so the loop's next increment gives 0.
        /// </summary>
        private int _curReconnectAfterDisconnectAttempt;
        private int _curAutoMaxAttempts;
        private List<ServerCluster> _recentClusters = new List<ServerCluster>();
        /// <summary>
        /// Auto-reset and unsignalled at first: GetCanConnect sets it after the usage check, and
        /// each RAS hang-up worker consumes one signal.
        /// </summary>
        private readonly EventWaitHandle _cancelConnectionWaiter = new AutoResetEvent(false);

        private readonly RouteTableManager _routeTableManager;
        private readonly DnsUtils _dnsUtils;
        private readonly DnsLeakManager _dnsLeakManager;
        private readonly SmartDnsManager _smartDnsManager;
        private readonly L2TPProgressNotifier _l2TpProgressNotifier = new L2TPProgressNotifier();
        /// <summary>
        /// Created only in AutoReconnect test mode.
        /// </summary>
        private readonly System.Timers.Timer _disconnectTimer;

        private readonly string _titleText = "";
        private bool _autoConnect;
        /// <summary>
        /// True until AutoConnect has run once.
        /// </summary>
        private bool _isAppStarting;
        private ServerCluster _autoConnectCluster;
        /// <summary>
        /// Whether the current connection started from the speed test panel; it decides where Back
        /// returns.
        /// </summary>
        private bool _connectFromSpeedTest;
        private bool _isTapTestMustFail;
        /// <summary>
        /// TAP-in-use repairs since the last connection, capped at 3.
        /// </summary>
        private int _tapProblemResolveCount;
        /// <summary>
        /// Set on resume from sleep; read and cleared by the reconnect loop.
        /// </summary>
        private bool _isResumed;

        #region Controls
        // ReSharper disable InconsistentNaming

        private System.ComponentModel.IContainer components;
        private CardLayoutPanel cardLayoutPanel;
        private ImageButton optionsButton;
        private NotifyIcon systrayIcon;
        private ContextMenuStrip systrayMenuStrip;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ImageButton likeButton;
        private FacebookBrowserCtrl _facebookBrowser;
        private RasPhoneBook phoneBook;
        private RasDialer rasDialer;
        private RasConnectionWatcher rasConnectionWatcher;
        private Label _userMessageLabel;
        private CustomButton _userMessageButton;
        private Label _speedTestLabel;

        // ReSharper restore InconsistentNaming
        #endregion Controls

        private string ApplicationVersion
        {
            get
            {
                return _appVersion;
            }
            set
            {
                _appVersion = value;
            }
        }
        private string ApplicationDataDir
        {
            get
            {
                return AppDataDir;
            }
        }
    }
}
