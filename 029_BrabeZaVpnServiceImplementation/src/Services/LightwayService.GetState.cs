using BrabeZa.VpnService.Implementation.Lightway.Data;
using ConnectionReason = BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason;
using ConnectionState = BrabeZa.VpnService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.VpnService.Implementation.Services;

public partial class LightwayService
{
    /// <summary>
    /// Maps a client state to the published status. The client's own DISCONNECTED still has a process behind it,
    /// so only the process exit publishes Disconnected; an exit is an error unless a clean disconnect came first.
    /// </summary>
    private (ConnectionState, ConnectionReason) GetState(LightwayState lightwayState, LightwayStateReason? reason,
        ConnectionState currentStatus, ConnectionReason currentReason) => lightwayState switch
    {
        LightwayState.HE_STATE_CONNECTING or LightwayState.HE_STATE_AUTHENTICATING or LightwayState.HE_STATE_LINK_UP
            or LightwayState.HE_STATE_CONFIGURING => (ConnectionState.Connecting, ConnectionReason.None),
        LightwayState.HE_STATE_ONLINE or LightwayState.HE_STATE_PRESUMED_ONLINE => (ConnectionState.Connected, ConnectionReason.None),
        LightwayState.HE_STATE_DISCONNECTING or LightwayState.HE_STATE_DISCONNECTED => (ConnectionState.Disconnecting, GetReason(reason)),
        LightwayState.WIN_LW_EXITED => (ConnectionState.Disconnected,
            currentStatus == ConnectionState.Disconnecting && currentReason != ConnectionReason.Error ? ConnectionReason.None : ConnectionReason.Error),
        _ => (currentStatus, currentReason)
    };
}
