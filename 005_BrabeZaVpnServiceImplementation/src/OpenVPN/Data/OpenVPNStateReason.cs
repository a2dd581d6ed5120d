/*
 * Outcome attached to an OpenVPN state change.
 */
namespace BrabeZa.VpnService.Implementation.OpenVPN.Data
{
    public enum OpenVPNStateReason
    {
        SUCCESS,
        ERROR
    }
}
