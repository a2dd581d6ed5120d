/*
 * Connection states reported for OpenVPN.
 */
namespace BrabeZa.VpnService.Implementation.OpenVPN.Data
{
    public enum OpenVPNState
    {
        NONE,
        CONNECTING,
        CONNECTED,
        DISCONNECTING,
        DISCONNECTED,
        NOT_CONNECTED,
    }
}
