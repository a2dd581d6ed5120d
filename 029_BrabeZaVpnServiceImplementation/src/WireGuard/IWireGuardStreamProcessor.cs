using BrabeZa.VpnService.Implementation.WireGuard.Native;

namespace BrabeZa.VpnService.Implementation.WireGuard;

/// <summary>
/// Reads the driver's log lines and turns the known ones into states.
/// </summary>
public interface IWireGuardStreamProcessor
{
    event Action<WireGuardState>? StateChanged;

    void WireGuardLoggerCallback(Structs.WIREGUARD_LOGGER_LEVEL logLevel, ulong timestamp, string logLine);
}
