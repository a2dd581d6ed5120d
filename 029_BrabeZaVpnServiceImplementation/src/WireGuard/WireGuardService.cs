/*
 * Wraps the WireGuard connector for the rest of the service. Connect starts the connector on a
 * thread-pool task with a fresh cancellation source, Disconnect hands that source to the
 * connector's Stop, and connector state reports are translated into ConnectionState values. State
 * and log lines reach subscribers through ConnectionStateChanged and NewLogLine.
 * ServiceActionCompleted fires once each Connect task finishes, whether it succeeded or threw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.Services;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.WireGuard;

internal class WireGuardService : IWireGuardService, IVPNConnectorService, IDisposable
{
    private readonly IWireGuardConnector _wireGuardConnector;
    private readonly IWireGuardAdapterService _wireGuardAdapterService;
    private readonly ILogger<WireGuardService> _logger;
    private readonly ILogCollector _logCollector;
    private readonly IFactory<CancellationTokenSource> _ctsFactory;
    private CancellationTokenSource? _cancellationTokenSource;
    /// <summary>
    /// Reset on every Connect and set when the connector reports Connected; it is read only for the
    /// debug line after Run returns.
    /// </summary>
    private bool _hasConnectedSuccessfully;
    /// <summary>
    /// Starts as Disconnected with an unspecified reason until the first state arrives.
    /// </summary>
    private ConnectionState _state = new() { Status = ConnectionState.Types.Status.Disconnected, Reason = ConnectionState.Types.Reason.Unspecified };

    public event Action<ConnectionState>? ConnectionStateChanged;

    public ConnectionState State
    {
        get => _state;
        set
        {
            // Alert subscribing parties if reconnect reason has changed
            if (!_state.Equals(value))
            {
                // This is logged before _state is replaced, so State.Status here is the old
                // status.
                _logger.LogInformation("Connection state changed: {@State-Status} => {@Value-Status} because {@Value-Reason}",
                    State.Status,
                    value.Status, value.Reason);
                _state = value;
                ConnectionStateChanged?.Invoke(value);
            }
        }
    }

    /// <summary>
    /// True for Connecting, Connected, Disconnecting or any state other than the three listed, and
    /// that makes Connect refuse to start.
    /// </summary>
    public bool IsProcessRunning => !_wireGuardConnector.LastStateChange.IsOneOf(WireGuardState.None,
        WireGuardState.NotConnected, WireGuardState.Disconnected);

    public WireGuardService(IWireGuardConnector wireGuardConnector, IWireGuardAdapterService wireGuardAdapterService,
        ILogger<WireGuardService> logger, ILogCollector logCollector,
        IFactory<CancellationTokenSource> ctsFactory)
    {
        _wireGuardConnector = wireGuardConnector;
        _wireGuardAdapterService = wireGuardAdapterService;
        _logger = logger;
        _wireGuardConnector.ConnectionStateChanged += OnConnectionStateChanged;
        _logCollector = logCollector;
        _ctsFactory = ctsFactory;
        logCollector.NewLogLine += OnLogLineChanged;
    }

    public event Action<LogMessage>? NewLogLine;
    public event Action<string>? ServiceActionCompleted;

    public void Connect(ConnectRequest request)
    {
        if (IsProcessRunning)
        {
            _logger.LogWarning("Unable to connect, wireguard is already active ({@LastStateChange})", _wireGuardConnector.LastStateChange);
            return;
        }

        // Dispose of previous attempt to connect
        _cancellationTokenSource?.Cancel();

        // The task captures this local rather than the field, so a later Connect or Disconnect
        // that replaces the field does not change which source this run uses.
        var cancellationTokenSource = _ctsFactory.Create();
        _cancellationTokenSource = cancellationTokenSource;
        _hasConnectedSuccessfully = false;
        Task.Run(() =>
        {
            try
            {
                // Run blocks this pool thread for the whole connection attempt; only an exception
                // from it produces the Disconnected/Error state here.
                _wireGuardConnector.Run(request.Endpoint.WireGuardSettings, request, request.RetryCount,
                    cancellationTokenSource);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error connecting to WireGuard");
                State = new ConnectionState
                    { Status = ConnectionState.Types.Status.Disconnected, Reason = ConnectionState.Types.Reason.Error };
            }

            _logger.LogDebug("Connection result {@HasConnectedSuccessfully}", _hasConnectedSuccessfully);
            // Raised after Run returns or throws.
            ServiceActionCompleted?.Invoke("Connect");
        });
    }

    public bool Disconnect()
    {
        _logger.LogDebug("Attempting to disconnect WireGuard...");
        // Stop cancels the source, so the field is cleared to keep a later Connect from cancelling
        // it again. A second Disconnect passes null, skips Stop's early return and reaches the
        // adapter again.
        var result = _wireGuardConnector.Stop(_cancellationTokenSource);
        _cancellationTokenSource = null;
        return result;
    }

    public string GetDiagnosticsLog()
    {
        return _logCollector.GetDiagnosticsLog();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the current cancellation source is disposed; the event subscriptions made in the
    /// constructor stay attached.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            _cancellationTokenSource?.Dispose();
        }
    }

    private void OnConnectionStateChanged(WireGuardState wgState)
    {
        _logCollector.AddDiagnosticLogLine($"WIREGUARD NEW STATE {wgState}");
        if (wgState == WireGuardState.Connected)
            _hasConnectedSuccessfully = true;

        // Other connector states, such as None or NotConnected, keep the current State. The setter
        // sees that value as equal and raises nothing.
        State = wgState switch
        {
            WireGuardState.Connected => new ConnectionState
            {
                Adapter = Adapter.Wg, Reason = ConnectionState.Types.Reason.None,
                Status = ConnectionState.Types.Status.Connected
            },
            WireGuardState.Disconnected => new ConnectionState
            {
                Adapter = Adapter.Wg, Reason = ConnectionState.Types.Reason.None,
                Status = ConnectionState.Types.Status.Disconnected
            },
            WireGuardState.Connecting => new ConnectionState
            {
                Adapter = Adapter.Wg, Reason = ConnectionState.Types.Reason.None,
                Status = ConnectionState.Types.Status.Connecting
            },
            WireGuardState.Disconnecting => new ConnectionState
            {
                Adapter = Adapter.Wg, Reason = ConnectionState.Types.Reason.None,
                Status = ConnectionState.Types.Status.Disconnecting
            },
            _ => State
        };
    }

    private void OnLogLineChanged(LogMessage msg)
    {
        NewLogLine?.Invoke(msg);
    }
}
