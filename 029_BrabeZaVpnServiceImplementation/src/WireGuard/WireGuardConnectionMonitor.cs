/*
 * Decides from periodic traffic-counter samples when a WireGuard tunnel should be torn down,
 * raising StateChanged with Disconnecting. A sample with both counters at zero goes to the
 * initial-connection limiter, and any other sample goes to the connection-lost limiter; each is
 * given the Rx value. When TryInsert rejects a value, the monitor logs a diagnostic line and
 * raises the event. Reset clears both limiters.
 */
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.Common.Shared.DataStructure;

namespace BrabeZa.VpnService.Implementation.WireGuard;

public class WireGuardConnectionMonitor : IWireGuardConnectionMonitor
{
    private const int _initialConnectionTimeoutSeconds = 15;
    private const int _connectionLostTimeoutSeconds = 42;

    public event Action<WireGuardState>? StateChanged;

    /// <summary>
    /// Thresholds are sample counts: seconds divided by the polling interval with integer division.
    /// With a 5-second interval they would be 3 and 8.
    /// </summary>
    private readonly StreakLimiter<ulong> _initialConnectionLimiter = new (_initialConnectionTimeoutSeconds / WireGuardConnector.WireGuardPollingIntervalSeconds);
    private readonly StreakLimiter<ulong> _connectionLostLimiter = new (_connectionLostTimeoutSeconds / WireGuardConnector.WireGuardPollingIntervalSeconds);
    private readonly ILogCollector _logCollector;

    public WireGuardConnectionMonitor(ILogCollector logCollector)
    {
        _logCollector = logCollector;
    }

    public void Process(WireGuardConnectionMonitoring monitoring)
    {
        if (monitoring.Rx == 0 && monitoring.Tx == 0)
        {
            if (!_initialConnectionLimiter.TryInsert(monitoring.Rx))
            {
                _logCollector.AddDiagnosticLogLine($"Unable to detect internet traffic for {_initialConnectionLimiter.Threshold} counts. Disconnecting WireGuard");
                StateChanged?.Invoke(WireGuardState.Disconnecting);
            }
        }
        else
        {
            if (!_connectionLostLimiter.TryInsert(monitoring.Rx))
            {
                _logCollector.AddDiagnosticLogLine($"Unable to detect traffic change for {_connectionLostLimiter.Threshold} counts. Disconnecting WireGuard");
                StateChanged?.Invoke(WireGuardState.Disconnecting);
            }
        }
    }

    public void Reset()
    {
        _initialConnectionLimiter.Reset();
        _connectionLostLimiter.Reset();
    }
}

/// <summary>
/// The positional order is Tx, then Rx.
/// </summary>
public record WireGuardConnectionMonitoring(ulong Tx, ulong Rx)
{
}
