namespace BrabeZa.VpnService.Helpers;

public static class WireGuardConfigurationHelper
{
    /// <summary>
    /// Length in bytes of a WireGuard (Curve25519) key, private, public or preshared.
    /// </summary>
    public const int KeySize = 32;
}
