/*
 * Runs an OpenVPN connection as a service. Connect builds a connection config from the request and
 * runs the connector on a background task, and Disconnect stops it with the current cancellation
 * source. Connector state changes are mapped to ConnectionState status and reason values and
 * stored in State, which raises ConnectionStateChanged only when the value differs. Log lines from
 * the collector are forwarded unchanged through NewLogLine. ServiceActionCompleted fires once each
 * connect attempt ends, whether it succeeded or threw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.OpenVPN;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using Microsoft.Extensions.Logging;
using OpenVPNConfig = BrabeZa.VpnService.Implementation.OpenVPN.Data.OpenVPNConfig;

namespace BrabeZa.VpnService.Implementation.Services;

public class OpenVPNService : IOpenVPNService
{
    private readonly IOpenVPNConnector _connector;
    private readonly ILogCollector _logCollector;
    private readonly IFactory<CancellationTokenSource> _ctsFactory;
    private readonly ILogger<OpenVPNService> _logger;
    /// <summary>
    /// This flag is set when the connector reports CONNECTED or State becomes Connected, and it is
    /// reset at every Connect. It is only read when logging the attempt's result.
    /// </summary>
    private bool _hasConnectedSuccessfully;
    /// <summary>
    /// Holds the source created by the latest Connect; Disconnect hands it to the connector and
    /// then clears it.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    private ConnectionState _state = new ConnectionState { Status = ConnectionState.Types.Status.Idle, Reason = ConnectionState.Types.Reason.Unspecified };

    public OpenVPNService(IOpenVPNConnector connector, ILogCollector logCollector, IFactory<CancellationTokenSource> ctsFactory, ILogger<OpenVPNService> logger)
    {
        _connector = connector;
        _logCollector = logCollector;
        _ctsFactory = ctsFactory;
        _logger = logger;
        // A connector that already holds a state is mapped into State right away. NONE is skipped,
        // so the initial Idle/Unspecified value stays.
        if (_connector.LastStateChange.NewState != OpenVPNState.NONE)
        {
            // set initial state before subscribing to changes.
            OnConnectionStateChanged(_connector.LastStateChange);
        }

        _connector.ConnectionStateChanged += OnConnectionStateChanged;
        logCollector.NewLogLine += OnLogLineChanged;
    }

    public event Action<ConnectionState> ConnectionStateChanged;
    public event Action<LogMessage> NewLogLine;
    public event Action<string> ServiceActionCompleted;

    /// <summary>
    /// Returns true for every connector state except NONE and NOT_CONNECTED, so CONNECTING,
    /// CONNECTED, DISCONNECTING and DISCONNECTED all count as running.
    /// </summary>
    public bool IsProcessRunning => _connector.LastStateChange.NewState.IsOneOf(OpenVPNState.NONE, OpenVPNState.NOT_CONNECTED) == false;

    public ConnectionState State
    {
        get => _state;
        set
        {
            // The equality check stops duplicate events; for example, two DISCONNECTED changes
            // with the same reason raise ConnectionStateChanged only once.
            if (_state.Equals(value))
            {
                return;
            }

            // State still holds the old value at this point, so the log shows the old status
            // followed by the new one.
            _logger.LogInformation($"Connection state changed: {State.Status} => {value.Status} because {value.Reason}");
            _state = value;
            ConnectionStateChanged?.Invoke(value);

            if (value.Status == ConnectionState.Types.Status.Connected)
            {
                _hasConnectedSuccessfully = true;
            }
        }
    }

    /// <summary>
    /// Returns at once and connects on a thread-pool task. A call while the process counts as
    /// running is logged and ignored.
    /// </summary>
    public void Connect(ConnectRequest request)
    {
        if (IsProcessRunning)
        {
            _logger.LogWarning($"Unable to connect, OpenVPN is already active ({_connector.LastStateChange})");
            return;
        }

        _logger.LogInformation("Setting new cancellation token to process");
        _cancellationTokenSource = _ctsFactory.Create();
        // The task captures this local copy, so a later Disconnect that nulls the field doesn't
        // change the source the running connector received.
        CancellationTokenSource cancellationTokenSource = _cancellationTokenSource;
        _hasConnectedSuccessfully = false;
        Task.Run(() =>
        {
            try
            {
                _logger.LogDebug("Connecting to OpenVPN...");
                // Only OpenvpnUdp and OpenvpnTcp are accepted. Any other protocol throws inside
                // the task, and the catch turns that into an Idle/Error state.
                OpenVPNConfig config = new()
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
                    ServerIP = request.Endpoint.Ip,
                };
                // A request without OvpnSettings gets default settings. ServiceActionCompleted
                // below fires only after Run returns or throws.
                _connector.Run(config, request.RetryCount, request.OvpnSettings ?? new OvpnSettings(), cancellationTokenSource);
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine($"ex: {ex}");
                _logger.LogError(ex, "Error connecting to OpenVPN");
                // Assigning State raises ConnectionStateChanged unless the state is already
                // Idle/Error.
                State = new ConnectionState { Status = ConnectionState.Types.Status.Idle, Reason = ConnectionState.Types.Reason.Error };
            }

            _logger.LogDebug($"Connection result {_hasConnectedSuccessfully}");
            ServiceActionCompleted?.Invoke("Connect");
        });
    }

    public bool Disconnect()
    {
        _logger.LogDebug("Attempting to disconnect OpenVPN...");
        // The current source goes to the connector; it is null if Connect has not run since the
        // last Disconnect. The connector's boolean result is returned.
        var result = _connector.Stop(_cancellationTokenSource);
        _cancellationTokenSource = null;
        return result;
    }

    public string GetDiagnosticsLog() => _logCollector.GetDiagnosticsLog();

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only a call with disposing set to true releases the last cancellation source; with false the
    /// method does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposing)
        {
            return;
        }

        _cancellationTokenSource?.Dispose();
    }

    /// <summary>
    /// Marks success on CONNECTED, then maps the state and reason and assigns State, which raises
    /// the event only if the result differs.
    /// </summary>
    private void OnConnectionStateChanged(OpenVPNStateChange openVPNStateChange)
    {
        if (openVPNStateChange.NewState == OpenVPNState.CONNECTED)
        {
            _hasConnectedSuccessfully = true;
        }

        (ConnectionState.Types.Status status, ConnectionState.Types.Reason reason) = GetState(openVPNStateChange.NewState, openVPNStateChange.Reason);
        State = new ConnectionState { Status = status, Reason = reason };
    }

    /// <summary>
    /// NONE and NOT_CONNECTED both map to Idle, and only the three ending states carry a derived
    /// reason. Any unlisted state throws ArgumentOutOfRangeException.
    /// </summary>
    private (ConnectionState.Types.Status status, ConnectionState.Types.Reason reason) GetState(OpenVPNState newState, OpenVPNStateReason? newReason) => newState switch
    {
        OpenVPNState.NONE => (ConnectionState.Types.Status.Idle, ConnectionState.Types.Reason.None),
        OpenVPNState.CONNECTING => (ConnectionState.Types.Status.Connecting, ConnectionState.Types.Reason.None),
        OpenVPNState.CONNECTED => (ConnectionState.Types.Status.Connected, ConnectionState.Types.Reason.None),
        OpenVPNState.DISCONNECTING => (ConnectionState.Types.Status.Disconnecting, GetReason(newReason)),
        OpenVPNState.DISCONNECTED => (ConnectionState.Types.Status.Disconnected, GetReason(newReason)),
        OpenVPNState.NOT_CONNECTED => (ConnectionState.Types.Status.Idle, GetReason(newReason)),
        _ => throw new ArgumentOutOfRangeException(nameof(newState), newState, "")
    };

    /// <summary>
    /// A null or SUCCESS reason gives None, and any other reason gives Error; for example,
    /// DISCONNECTED with SUCCESS maps to Disconnected/None.
    /// </summary>
    private ConnectionState.Types.Reason GetReason(OpenVPNStateReason? reason) => reason != null && reason != OpenVPNStateReason.SUCCESS ? ConnectionState.Types.Reason.Error : ConnectionState.Types.Reason.None;

    private void OnLogLineChanged(LogMessage msg) => NewLogLine?.Invoke(msg);
}
