/*
 * Declares building a connection from lock and LAN flags, session id, place, timeout and optional
 * endpoint.
 */
using System;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public interface IVpnConnectionFactory
    {
        IVpnConnection Create(bool networkLockEnabled, bool unblockLan, uint sessionId, IPlace place, TimeSpan? attemptTimeout, IVpnEndpoint endpoint = null);
    }
}
