using BrabeZa.VpnService.Grpc;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnReconnectionReasonMapping
    {
        (DisconnectReason, string) GetReconnectReasonAndDetails(ConnectionState state);
    }
}
