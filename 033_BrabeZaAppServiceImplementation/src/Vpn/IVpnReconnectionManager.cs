/*
 * Started with a connection manager, then told about each connection and its end.
 */
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnReconnectionManager
    {
        void Start(IVpnConnectionManager vpnConnectionManager);
        void Connected(VpnProtocol? protocol);
        void ConnectionEnd();
    }
}
