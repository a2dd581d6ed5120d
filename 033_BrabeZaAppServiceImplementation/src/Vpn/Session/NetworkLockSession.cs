/*
 * Combines the main network lock service and the PKF lock service into one per-session object,
 * fixing the enabled and unblock-LAN flags at construction. Callers go through a fixed order:
 * SessionStart, ConnectionAttemptStart, then ConnectionAttemptSuccess or ConnectionAttemptFail,
 * then ConnectionEnd and finally SessionEnd. Lock calls on the wrapped service are skipped when
 * the lock is disabled. The DNS steps (BlockAllDns, AllowXvDns, BlockXvDns) run on the wrapped
 * service either way. This object's own AddLanRoutes, AllowXvDns, BlockXvDns and BlockAllDns do
 * nothing and return false, and its IsActive is always false. SwitchToPkfNetworkLock and
 * SwitchToHeNetworkLock move ownership between the two services by toggling the PKF service's
 * IsActive flag.
 */
using System.Collections.Generic;
using BrabeZa.AppService.Implementation.Services;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Session
{
    public class NetworkLockSession : INetworkLockSession, INetworkLockService
    {
        private readonly INetworkLockService _networkLockService;
        private readonly IPkfNetworkLockService _pkfNetworkLockService;

        public NetworkLockSession(
            bool enabled,
            bool unblockLan,
            INetworkLockService networkLockService, 
            IPkfNetworkLockService pkfNetworkLockService)
        {
            IsEnabled = enabled;
            IsUnblockLanEnabled = unblockLan;
            // Always true for this class, because no other code path sets it.
            EnforceXvDns = true;
            _networkLockService = networkLockService;
            _pkfNetworkLockService = pkfNetworkLockService;
        }

        public bool IsEnabled { get; }
        public bool EnforceXvDns { get; }
        public bool IsUnblockLanEnabled { get; }
        public bool IsActive => false;

        public bool SessionStart()
        {
            // With the lock disabled, the lock session start is skipped but all DNS is still
            // blocked. The result is then whatever BlockAllDns returns.
            if (IsEnabled && !_networkLockService.SessionStart())
            {
                return false;
            }
            return _networkLockService.BlockAllDns();
        }

        public bool ConnectionAttemptStart(List<IVpnEndpoint> vpnEndpoints)
        {
            // With the lock disabled this returns true without contacting the wrapped service.
            return !IsEnabled || _networkLockService.ConnectionAttemptStart(vpnEndpoints);
        }

        public bool ConnectionAttemptSuccess(VpnProtocol endpointProtocol)
        {
            if (IsEnabled && !_networkLockService.ConnectionAttemptSuccess(endpointProtocol))
            {
                return false;
            }

            // This runs even when the lock is disabled. If it fails, the method returns false
            // before any LAN routes are added.
            if (!_networkLockService.AllowXvDns(endpointProtocol))
            {
                return false;
            }

            if (IsUnblockLanEnabled)
            {
                // LAN routes are added only when unblock-LAN is on and the protocol is CloudWifi
                // or OpenVpn. This does not depend on IsEnabled, and the result of AddLanRoutes
                // does not change the return value.
                if (endpointProtocol == VpnProtocol.CloudWifi || endpointProtocol == VpnProtocol.OpenVpn)
                {
                    _networkLockService.AddLanRoutes();
                }
            }
            return true;
        }

        public void AddLanRoutes()
        {
        }

        public bool AllowXvDns(VpnProtocol endpointProtocol)
        {
            return false;
        }

        public bool BlockXvDns()
        {
            return false;
        }

        public bool BlockAllDns()
        {
            return false;
        }

        public bool ConnectionAttemptFail()
        {
            return !IsEnabled || _networkLockService.ConnectionAttemptFail();
        }

        public void SessionEnd()
        {
            // Both services are ended unconditionally, so any PKF state is cleared together with
            // the main lock.
            _networkLockService.SessionEnd();
            _pkfNetworkLockService.SessionEnd();
        }

        public bool ConnectionEnd()
        {
            //In case of PKF connection
            if (_pkfNetworkLockService.IsActive)
            {
                // When PKF is active it must hand back to the main lock first. If that fails, the
                // method returns before XV DNS is blocked.
                if (!SwitchToHeNetworkLock())
                {
                    //If HE lock switch fails
                    return false;
                }
            }
            
            if (!_networkLockService.BlockXvDns())
            {
                return false;
            }
            // XV DNS is blocked before the lock connection ends. With the lock disabled, the
            // result depends only on the DNS step.
            return !IsEnabled || _networkLockService.ConnectionEnd();
        }

        public void UnblockLocalLan()
        {
            if (IsEnabled && IsUnblockLanEnabled)
            {
                _networkLockService.UnblockLocalLan();
            }
        }

        public bool SwitchToPkfNetworkLock()
        {
            if (!IsEnabled)
            {
                // With the lock disabled, the main lock session is ended and success is reported
                // without marking PKF active.
                _networkLockService.SessionEnd();
                return true;
            }

            //If the session start for HE lock was not successful
            if (!_networkLockService.IsActive)
            {
                return false;
            }

            // PKF is marked active before the main session ends. A later ConnectionEnd sees this
            // flag and switches back through SwitchToHeNetworkLock.
            _pkfNetworkLockService.IsActive = true;
            _networkLockService.SessionEnd();
            return true;
        }

        public bool SwitchToHeNetworkLock()
        {
          if (!IsEnabled)
            {
                // The result of BlockAllDns is ignored here, and true is always returned on this
                // path.
                _networkLockService.BlockAllDns();
                return true;
            }

            //If the session start for PKF lock was not successful
          if (!_pkfNetworkLockService.IsActive)
            {
                //Cleanup existing PKF states if any
                _pkfNetworkLockService.SessionEnd();
                return false;
            }

            // The main session is restarted before PKF ends, and the result of SessionStart is not
            // checked.
            _networkLockService.SessionStart();
            _pkfNetworkLockService.SessionEnd();

            return true;
        }
    }
}
