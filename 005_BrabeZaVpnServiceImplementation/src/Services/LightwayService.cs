/*
 * Wraps a Lightway connector as a VPN service that turns its native state changes into gRPC
 * connection states and forwards log lines from a log collector. Connect first checks that no
 * process is running. It then builds a LightwayConfig from the request and runs the blocking
 * connector call on a thread-pool task, which raises ServiceActionCompleted when that call ends.
 * Connector state events flow through OnConnectionStateChanged and GetState into the State setter,
 * which raises ConnectionStateChanged only on a real change. Disconnect hands the token source
 * saved by the latest Connect to the connector's Stop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Lightway;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using BrabeZa.VpnService.Implementation.Logging;
using Microsoft.Extensions.Logging;
using ConnectionReason = BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason;
using ConnectionState = BrabeZa.VpnService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.VpnService.Implementation.Services
{
    public partial class LightwayService : ILightwayService, IVPNConnectorService
    {
        private readonly ILightwayConnector _connector;
        private readonly ILogCollector _logCollector;
        private readonly ILogger<LightwayService> _logger;
        /// <summary>
        /// Cleared at the start of each Connect and set once the connector reports HE_STATE_ONLINE
        /// or State becomes Connected; it is read for the result logged when the connection task
        /// ends.
        /// </summary>
        private bool _hasConnectedSuccessfully;
        /// <summary>
        /// Token source of the latest Connect; Disconnect passes it to Stop and then clears it to
        /// null.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Starts as NotConnected with reason Unknown, so a mapped state with any other status or
        /// reason counts as a change and is published.
        /// </summary>
        private Grpc.ConnectionState _state = new Grpc.ConnectionState
        {
            Status = ConnectionState.NotConnected,
            Reason = ConnectionReason.Unknown
        };

        public LightwayService(ILightwayConnector connector, ILogCollector logCollector, ILogger<LightwayService> logger)
        {
            _connector = connector;
            _logCollector = logCollector;
            _logger = logger;

            //This is to ensure that the state isn't missed if connecting before the service
            if (_connector.LastStateChange.NewState != LightwayState.WIN_LW_EXITED)
            {
                // This runs before any handler can be attached to this service's events, so
                // ConnectionStateChanged has no subscribers yet and the replay only seeds _state
                // and the log; an exited connector is skipped, leaving the initial
                // NotConnected/Unknown.
                OnConnectionStateChanged(_connector.LastStateChange);
            }

            // From here on, every connector state change and collected log line is forwarded
            // through this service's own events.
            _connector.ConnectionStateChanged += OnConnectionStateChanged;
            logCollector.NewLogLine += OnLogLineChanged;
        }

        public event Action<Grpc.ConnectionState> ConnectionStateChanged;
        public event Action<LogMessage> NewLogLine;
        public event Action<string> ServiceActionCompleted;

        /// <summary>
        /// True for any last state except WIN_LW_EXITED and HE_STATE_NONE; Connect refuses to start
        /// while it is true.
        /// </summary>
        public bool IsProcessRunning =>
            !_connector.LastStateChange.NewState.IsOneOf(LightwayState.WIN_LW_EXITED, LightwayState.HE_STATE_NONE);

        public Grpc.ConnectionState State
        {
            get => _state;
            set
            {
                // Assigning an equal state does nothing: no log, no event. The log reads State
                // before _state is replaced, so it shows the old status, e.g. Connecting =>
                // Connected.
                if(!_state.Equals(value))
                {
                    _logger.LogInformation($"Connection state changed: {State.Status} => {value.Status} because {value.Reason}");
                    _state = value;

                    // Subscribers run synchronously on the thread that assigned State, before
                    // _hasConnectedSuccessfully is updated.
                    ConnectionStateChanged?.Invoke(value);

                    if (value.Status == ConnectionState.Connected)
                    {
                        _hasConnectedSuccessfully = true;
                    }
                }
            }
        }

        public void Connect(ConnectRequest request)
        {
            // A second Connect while the connector reports an active state is only logged; it
            // returns without starting a task or raising ServiceActionCompleted.
            if (IsProcessRunning)
            {
                _logger.LogWarning($"Unable to connect, lightway is already active ({_connector.LastStateChange})");
                return;
            }

            _logger.LogInformation($"Setting new cancellation token to process");
            //Lightway is a blocking call so it will not handle the cancellation until the process completes
            var cancellationTokenSource = new CancellationTokenSource();
            // The task passes this local to Run, so a later Disconnect that nulls the field does
            // not change the source the running call holds.
            _cancellationTokenSource = cancellationTokenSource;
            _hasConnectedSuccessfully = false;

            // Connect returns at once; the blocking Run call and all error handling happen on this
            // task.
            Task.Run(() =>
            {
                try
                {
                    _logger.LogDebug($"Connecting to Lightway...");
                
                    var config = new LightwayConfig
                    {
                        Server = request.Endpoint.Ip,
                        ServerDN = request.Endpoint.ServerDn,
                        Port = (int) request.Endpoint.Port,
                        Username = request.Endpoint.Credentials.Username,
                        Password = request.Endpoint.Credentials.Password,
                        KeepAlive = 10,
                        KeepAliveTimeout = 60,
                        Description = request.Description,
                        AddLanRoutes = request.AddLanRoutes,
                        Protocol = request.Endpoint.Protocol switch
                        {
                            VpnProtocol.LightwayUdp => "udp",
                            VpnProtocol.LightwayTcp => "tcp",
                            _ => throw new ArgumentOutOfRangeException(nameof(request), request.Endpoint.Protocol, $"Unsupported protocol {request.Endpoint.Protocol}")
                        },
                        InitialPacketTimeout = null,
                        ObfsMethodName = request.Endpoint.ObfsMethodName == String.Empty ? null : request.Endpoint.ObfsMethodName,
                        FmInput = request.Endpoint.FmInput == String.Empty ? null : request.Endpoint.FmInput,
                        FmServer = request.Endpoint.FmServer == String.Empty ? null : request.Endpoint.FmServer,
                    };

                    // With Auto the cipher is left unset, so the config keeps whatever default
                    // it has.
                    if (request.Cipher != VpnLightwayCipher.Auto)
                    {
                        config.Cipher = request.Cipher.ToConfigString();
                    }

                    // Blocks until the connector finishes, with request.RetryCount passed through;
                    // state updates arrive meanwhile through OnConnectionStateChanged.
                    _connector.Run(config, request.RetryCount, cancellationTokenSource);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, $"Error connecting to Lightway");
                    // Goes through the setter, so subscribers see NotConnected/Error unless State
                    // already holds exactly that.
                    State = new Grpc.ConnectionState()
                    {
                        Status = ConnectionState.NotConnected,
                        Reason = ConnectionReason.Error
                    };
                }

                _logger.LogDebug($"Connection result {_hasConnectedSuccessfully}");
                //If there was an issue connecting not related to something like bruteforcing the Connected state will never be hit so the user will never get an update
                //Notify the system that Connect is done, whether there was an error truly connecting
                ServiceActionCompleted?.Invoke(nameof(Connect));
            });
        }

        public bool Disconnect()
        {
            _logger.LogDebug($"Attempting to disconnect Lightway...");
            // The source comes from the latest Connect and is null if Connect never ran or
            // Disconnect already cleared it; the result is whatever Stop reports.
            var result = _connector.Stop(_cancellationTokenSource);
            _cancellationTokenSource = null;

            return result;
        }

        public string GetDiagnosticsLog()
        {
            return _logCollector.GetDiagnosticsLog();
        }

        private void OnConnectionStateChanged(LightwayStateChange lightwayStateChange)
        {
            // HE_STATE_ONLINE marks success even before the mapped State is published.
            if (lightwayStateChange.NewState == LightwayState.HE_STATE_ONLINE)
            {
                _hasConnectedSuccessfully = true;
            }

            // HE_STATE_NONE is dropped, so State keeps its last value rather than being remapped.
            if (lightwayStateChange.NewState == LightwayState.HE_STATE_NONE)
            {
                _logger.LogDebug($"Ignoring state change to HE_STATE_NONE");
            }
            else
            {
                // The current status and reason are passed along with the new native state, so the
                // mapping can depend on where the service already is.
                var (newState, newReason) = GetState(lightwayStateChange.NewState, lightwayStateChange.Reason, State.Status, State.Reason);
                State = new Grpc.ConnectionState
                {
                    Status = newState,
                    Reason = newReason
                };
            }
        }

        private ConnectionReason GetReason(LightwayStateReason? reason)
        {
            // A missing reason or HE_SUCCESS maps to None; any other LightwayStateReason maps to
            // Error.
            return (reason != null && reason != LightwayStateReason.HE_SUCCESS) ? ConnectionReason.Error : ConnectionReason.None;
        }

        private void OnLogLineChanged(LogMessage msg)
        {
            // Re-raises each collector line unchanged on the collector's calling thread; nothing
            // is raised when there are no subscribers.
            NewLogLine?.Invoke(msg);
        }
    }
}
