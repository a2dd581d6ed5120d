/*
 * Maps a ConnectionState to a DisconnectReason and detail string used for reconnecting.
 */
using BrabeZa.VpnService.Grpc;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnReconnectionReasonMapping
    {
        (DisconnectReason disconnectReason, string disconnectReasonDetails) GetReconnectReasonAndDetails(ConnectionState state);
    }
}
