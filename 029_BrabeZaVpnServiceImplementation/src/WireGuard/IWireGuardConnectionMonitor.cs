namespace BrabeZa.VpnService.Implementation.WireGuard;

/// <summary>
/// Judges the tunnel by its traffic counters and asks for a disconnect when they stop moving.
/// </summary>
public interface IWireGuardConnectionMonitor
{
    event Action<WireGuardState>? StateChanged;

    void Process(WireGuardConnectionMonitoring monitoring);

    void Reset();
}
