/*
 * Wraps the network-lock service and a DNS service for one session or connection. Lock calls are
 * forwarded only while the lock is enabled, but DNS changes happen either way: SessionStart blocks
 * all DNS, a successful attempt allows XV DNS for its protocol, and ConnectionEnd blocks it again.
 * The two flags are fixed at construction.
 */
using BrabeZa.AppService.Implementation.Services;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Session
{
    public class NetworkLockSession : INetworkLockSession, INetworkLockService
    {
        private readonly INetworkLockService _networkLockService;
        private readonly IDnsService _dnsService;

        public NetworkLockSession(bool enabled, bool unblockLan, INetworkLockService networkLockService, IDnsService dnsService)
        {
            IsEnabled = enabled;
            IsUnblockLanEnabled = unblockLan;
            // Always true for this class; VpnSession reads it when deciding whether a failed
            // connect ends the session.
            EnforceXvDns = true;

            _networkLockService = networkLockService;
            _dnsService = dnsService;
        }

        public bool IsEnabled { get; }
        public bool EnforceXvDns { get; }
        public bool IsUnblockLanEnabled { get; }

        public void SessionStart()
        {
            if (IsEnabled)
            {
                _networkLockService.SessionStart();
            }

            // Runs whether or not the lock is enabled.
            _dnsService.BlockAllDns();
        }

        public void ConnectionAttemptStart(IVpnEndpoint vpnEndpoint)
        {
            if (IsEnabled)
            {
                _networkLockService.ConnectionAttemptStart(vpnEndpoint);
            }
        }

        public void ConnectionAttemptSuccess(VpnProtocol endpointProtocol)
        {
            if (IsEnabled)
            {
                _networkLockService.ConnectionAttemptSuccess(endpointProtocol);
            }

            _dnsService.AllowXvDns(endpointProtocol);

            // LAN routes are added only for Tcp and Udp, and this goes straight to the service
            // without checking IsEnabled.
            if (IsUnblockLanEnabled && (endpointProtocol == VpnProtocol.Tcp || endpointProtocol == VpnProtocol.Udp))
            {
                _networkLockService.AddLanRoutes();
            }
        }

        public void AddLanRoutes()
        {
        }

        public void ConnectionAttemptFail()
        {
            if (IsEnabled)
            {
                _networkLockService.ConnectionAttemptFail();
            }
        }

        public void SessionEnd()
        {
            // Forwarded even when the lock is disabled, unlike SessionStart.
            _networkLockService.SessionEnd();
        }

        public void ConnectionEnd()
        {
            // XV DNS is blocked before the lock is told the connection has ended, whatever the
            // lock setting.
            _dnsService.BlockXvDns();
            if (IsEnabled)
            {
                _networkLockService.ConnectionEnd();
            }
        }

        public void UnblockLocalLan()
        {
            // Needs both flags; LAN unblocking alone does nothing.
            if (IsEnabled && IsUnblockLanEnabled)
            {
                _networkLockService.UnblockLocalLan();
            }
        }
    }
}
