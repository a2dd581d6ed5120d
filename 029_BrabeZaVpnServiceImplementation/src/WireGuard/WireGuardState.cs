namespace BrabeZa.VpnService.Implementation.WireGuard;

/// <summary>
/// States of a WireGuard tunnel, as the driver log, the traffic monitor and Stop report them.
/// </summary>
public enum WireGuardState
{
    None,
    NotConnected,
    Connecting,
    Connected,
    Disconnecting,
    Disconnected
}
