/*
 * Connection states reported for the Lightway CLI; WIN_LW_EXITED is set locally when the CLI
 * process ends.
 */
namespace BrabeZa.VpnService.Implementation.Lightway.Data
{
    public enum LightwayState
    {
        HE_STATE_NONE,
        HE_STATE_CONNECTING,
        HE_STATE_DISCONNECTED,
        HE_STATE_AUTHENTICATING,
        HE_STATE_LINK_UP,
        HE_STATE_ONLINE,
        HE_STATE_DISCONNECTING,
        HE_STATE_CONFIGURING,
        HE_STATE_PRESUMED_ONLINE,
        WIN_LW_EXITED
    }
}
