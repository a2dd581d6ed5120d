using BrabeZa.VpnService.Grpc;

namespace BrabeZa.VpnService.Implementation.WireGuard;

public interface IWireGuardConnector
{
    event Action<WireGuardState>? ConnectionStateChanged;

    WireGuardState LastStateChange { get; }

    /// <summary>
    /// Brings the tunnel up and keeps monitoring it until it goes down or the source is cancelled.
    /// </summary>
    void Run(WireGuardSettings settings, ConnectRequest request, int retryCount, CancellationTokenSource? cancellationTokenSource = null);

    bool Stop(CancellationTokenSource? cancellationTokenSource = null);
}
