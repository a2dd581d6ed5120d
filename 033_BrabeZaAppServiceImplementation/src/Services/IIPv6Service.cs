/*
 * Decides an IPv6 flag either from a connection status alone, or from current and previous
 * connection and manager states plus the connected protocol.
 */
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface IIPv6Service
    {
        bool GetIPv6ValueFromConnectionStatus(ConnectionState.Types.Status connectionStatus);

        bool GetIPv6Enabled(ConnectionState currentConnectionState, Vpn.ManagerState currentManagerState,
                            ConnectionState.Types.Status lastConnectionStatus, Vpn.ManagerState lastManagerState,
                            SystemService.Grpc.ConnectedProtocol connectedProtocol);
    }
}
