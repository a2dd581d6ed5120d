/*
 * Maps a ConnectionState from the VPN service to the disconnect reason and detail text used when
 * reconnecting. A state whose status is not Disconnected always yields UnknownDisconnect with
 * "Invalid reconnect state".
 */
using BrabeZa.VpnService.Grpc;
using Xc.Soldavel;
using ReconnectReason = BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason;
using ConnectionStatus = BrabeZa.VpnService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.AppService.Implementation.Vpn;

public class VpnReconnectionReasonMapping : IVpnReconnectionReasonMapping
{
    public (DisconnectReason disconnectReason, string disconnectReasonDetails) GetReconnectReasonAndDetails(ConnectionState state)
    {
        if (state.Status != ConnectionStatus.Disconnected)
        {
            return (DisconnectReason.UnknownDisconnect, "Invalid reconnect state");
        }
        // For example, a Disconnected state with reason ServerGoodbye gives (KapeExpired, ""). Any
        // reason not listed gives OtherError with the reason's name in the details.
        return state.Reason switch
        {
            ReconnectReason.Init => (DisconnectReason.UnknownDisconnect, "Service restarted"),
            ReconnectReason.Success => (DisconnectReason.UnknownDisconnect, "Success"),
            ReconnectReason.ServerGoodbye => (DisconnectReason.KapeExpired, string.Empty),
            ReconnectReason.Error => (DisconnectReason.OtherError, string.Empty),
            _ => (DisconnectReason.OtherError, $"Unknown reason: {state.Reason}"),
        };
    }
}
