/*
 * Carries one WireGuard interface, one peer and its allowed IP ranges, together with a native
 * pointer and its total and peer sizes.
 */
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;

namespace BrabeZa.VpnService.Implementation.WireGuard;

public sealed class WireGuardConfig
{
    public WIREGUARD_INTERFACE Interface { get; init; }

    public WIREGUARD_PEER Peer { get; init; }

    public WIREGUARD_ALLOWED_IP[] AllowedIPs { get; init; }

    public IntPtr Data { get; init; }

    public uint TotalSize { get; init; }

    public int PeerSize { get; init; }
}
