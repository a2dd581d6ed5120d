/*
 * Told about a connection, with an optional protocol, and about its end; it raises
 * ReconnectOnNetworkChange.
 */
using System;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnNetworkChangeManager
    {
        event Action ReconnectOnNetworkChange;
        void Connected(VpnProtocol? protocol);
        void ConnectionEnd();
    }
}
