/*
 * Wraps an OpenVPN connector as a VPN service, mapping its state changes to gRPC connection states
 * and relaying log lines from a log collector. Connect refuses to start while the connector
 * reports an active state. Otherwise it builds an OpenVPNConfig and runs the blocking connector
 * call on a thread-pool task, which raises ServiceActionCompleted when it ends. Connector events
 * pass through OnConnectionStateChanged and GetState into the State setter, which raises
 * ConnectionStateChanged only when the value changes. Disconnect stops the connector with the
 * token source kept from the latest Connect.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Extensions;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.OpenVPN;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using Microsoft.Extensions.Logging;
using ConnectionReason = BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason;
using ConnectionState = BrabeZa.VpnService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.VpnService.Implementation.Services
{
    public class OpenVPNService : IOpenVPNService, IVPNConnectorService
    {
        private readonly IOpenVPNConnector _connector;
        private readonly ILogCollector _logCollector;
        private readonly ILogger<OpenVPNService> _logger;
        /// <summary>
        /// Reset by each Connect, set by a CONNECTED native state or a Connected State, and logged
        /// as the result when the connection task finishes.
        /// </summary>
        private bool _hasConnectedSuccessfully;
        /// <summary>
        /// Source created by the latest Connect; Disconnect clears it to null after Stop.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Initial NotConnected/Unknown; GetState never yields Unknown, so the first mapped
        /// connector state always differs from this value and is published.
        /// </summary>
        private Grpc.ConnectionState _state = new Grpc.ConnectionState
        {
            Status = ConnectionState.NotConnected,
            Reason = ConnectionReason.Unknown
        };

        public OpenVPNService(IOpenVPNConnector connector, ILogCollector logCollector, ILogger<OpenVPNService> logger)
        {
            _connector = connector;
            _logCollector = logCollector;
            _logger = logger;

            //This is to ensure that the state isn't missed if connecting before the service
            if (_connector.LastStateChange.NewState != OpenVPNState.NONE)
            {
                // Only a state other than NONE is replayed; with no subscribers yet, the replay
                // just sets _state and logs. A state GetState does not recognise would throw out
                // of the constructor.
                OnConnectionStateChanged(_connector.LastStateChange);
            }

            _connector.ConnectionStateChanged += OnConnectionStateChanged;
            logCollector.NewLogLine += OnLogLineChanged;
        }

        public event Action<Grpc.ConnectionState> ConnectionStateChanged;
        public event Action<LogMessage> NewLogLine;
        public event Action<string> ServiceActionCompleted;

        /// <summary>
        /// Only NONE and NOT_CONNECTED count as idle; DISCONNECTED or DISCONNECTING still count as
        /// running, so Connect refuses while the last state is either.
        /// </summary>
        public bool IsProcessRunning => !_connector.LastStateChange.NewState.IsOneOf(OpenVPNState.NONE, OpenVPNState.NOT_CONNECTED);

        public Grpc.ConnectionState State {
            get => _state;
            set
            {
                // Equal values are ignored; the log line reads the old State before the
                // assignment, e.g. Disconnecting => Disconnected because Error.
                if(!_state.Equals(value))
                {
                    _logger.LogInformation($"Connection state changed: {State.Status} => {value.Status} because {value.Reason}");
                    _state = value;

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
            // Returns without starting a task, so no ServiceActionCompleted follows a refused
            // Connect.
            if (IsProcessRunning)
            {
                _logger.LogWarning($"Unable to connect, OpenVPN is already active ({_connector.LastStateChange})");
                return;
            }

            _logger.LogInformation($"Setting new cancellation token to process");
            //OpenVPN is a blocking call so it will not handle the cancellation until the process completes
            var cancellationTokenSource = new CancellationTokenSource();
            // The lambda captures this local, so Disconnect setting the field to null does not
            // affect the source held by the running call.
            _cancellationTokenSource = cancellationTokenSource;
            _hasConnectedSuccessfully = false;

            Task.Run(() =>
            {
                try
                {
                    _logger.LogDebug($"Connecting to OpenVPN...");

                    // Built inside try: a null endpoint or credentials, or a protocol other than
                    // the two OpenVPN ones, lands in the catch as NotConnected/Error. Unlike the
                    // Lightway config, an empty ObfsMethodName is passed through as-is rather than
                    // turned into null.
                    var config = new OpenVPNConfig
                    {
                        ConfigString = request.Endpoint.OpenvpnConfig,
                        EndpointUsername = request.Endpoint.Credentials.Username,
                        EndpointPassword = request.Endpoint.Credentials.Password,
                        IsTCPProtocol = request.Endpoint.Protocol switch
                        {
                            VpnProtocol.OpenvpnUdp => false,
                            VpnProtocol.OpenvpnTcp => true,
                            _ => throw new ArgumentOutOfRangeException(nameof(request), request.Endpoint.Protocol, $"Unsupported protocol {request.Endpoint.Protocol}")
                        },
                        LocationName = request.Endpoint.LocationName,
                        ObfsMethodName = request.Endpoint.ObfsMethodName,
                        ServerIP = request.Endpoint.Ip
                    };
                    
                    // Blocks this task until the connector finishes, with request.RetryCount
                    // passed through; states reported meanwhile reach OnConnectionStateChanged.
                    _connector.Run(config, request.RetryCount, cancellationTokenSource);
                }
                catch (Exception e)
                {
                    Console.WriteLine("ex: " + e);
                    _logger.LogError(e, $"Error connecting to OpenVPN");
                    // Published through the setter, so nothing fires if State already equals
                    // NotConnected/Error.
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
            _logger.LogDebug($"Attempting to disconnect OpenVPN...");
            // The source is null when no Connect has run or Disconnect was already called; the
            // return value is Stop's own result.
            var result = _connector.Stop(_cancellationTokenSource);
            _cancellationTokenSource = null;

            return result;
        }

        public string GetDiagnosticsLog()
        {
            return _logCollector.GetDiagnosticsLog();
        }

        private void OnConnectionStateChanged(OpenVPNStateChange openVPNStateChange)
        {
            // CONNECTED flags success before the mapped Connected state is assigned below.
            if (openVPNStateChange.NewState == OpenVPNState.CONNECTED)
            {
                _hasConnectedSuccessfully = true;
            }

            // Unlike the constructor's replay check, every state here, NONE included, is mapped
            // and assigned.
            var (newState, newReason) = GetState(openVPNStateChange.NewState, openVPNStateChange.Reason);
            State = new Grpc.ConnectionState
            {
                Status = newState,
                Reason = newReason
            };
        }

        private (Grpc.ConnectionState.Types.Status newState, Grpc.ConnectionState.Types.Reason) GetState(
            OpenVPNState newState,
            OpenVPNStateReason? newReason)
        {
            // NONE, CONNECTING and CONNECTED map with reason None regardless of the native reason,
            // while DISCONNECTING, DISCONNECTED and NOT_CONNECTED take GetReason. Any other value
            // throws ArgumentOutOfRangeException back to whoever raised the state change.
            return newState switch
            {
                OpenVPNState.NONE => (ConnectionState.NotConnected, ConnectionReason.None),
                OpenVPNState.CONNECTING => (ConnectionState.Connecting, ConnectionReason.None),
                OpenVPNState.CONNECTED => (ConnectionState.Connected, ConnectionReason.None),
                OpenVPNState.DISCONNECTING => (ConnectionState.Disconnecting, GetReason(newReason)),
                OpenVPNState.DISCONNECTED => (ConnectionState.Disconnected, GetReason(newReason)),
                OpenVPNState.NOT_CONNECTED => (ConnectionState.NotConnected, GetReason(newReason)),
                _ => throw new ArgumentOutOfRangeException(nameof(newState), newState, null)
            };
        }

        private ConnectionReason GetReason(OpenVPNStateReason? reason)
        {
            // Null or SUCCESS gives None, and any other reason gives Error; for example,
            // DISCONNECTED with a non-success reason becomes Disconnected/Error.
            return (reason != null && reason != OpenVPNStateReason.SUCCESS) ? ConnectionReason.Error : ConnectionReason.None;
        }

        private void OnLogLineChanged(LogMessage msg)
        {
            // Passes each collected line to this service's subscribers unchanged; nothing is
            // raised when there are none.
            NewLogLine?.Invoke(msg);
        }
    }
}
