using System.Collections.Generic;
using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    /// Update Network Lock and Allow 'Local Lan' depending on 1) lifetime of VPN session, 2) connection attempt and 3) internet status
    ///  1) SessionStart / SessionEnd
    ///  2) ConnectionAttemptStart / ConnectionAttemptSuccess / ConnectionAttemptFail
    ///  3) UnblockLocalLan / AddLanRoutes
    public interface INetworkLockService
    {
        /// <summary>
        /// Network Lock is active or not
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Add Network Lock rule, only on session start
        /// </summary>
        /// <returns>Successfully added or not</returns>
        bool SessionStart();

        /// <summary>
        /// Update Network Lock rule, on every connection attempt
        /// </summary>
        /// <returns>Successfully updated or not</returns>
        bool ConnectionAttemptStart(List<IVpnEndpoint> vpnEndpoints);

        /// <summary>
        /// Update Network Lock rule, if current protocol is a lightway one 
        /// </summary>
        /// <returns>Successfully updated or not</returns>
        bool ConnectionAttemptSuccess(VpnProtocol endpointProtocol);

        /// <summary>
        /// Update Network Lock rule, on every connection failure
        /// </summary>
        /// <returns>Successfully updated or not</returns>
        bool ConnectionAttemptFail();

        /// <summary>
        /// Remove Network Lock rule, only on session end
        /// </summary>
        void SessionEnd();

        /// <summary>
        /// Cleanup Network Lock rules, that where additionally added on connection
        /// </summary>
        bool ConnectionEnd();

        /// <summary>
        /// Remove 'Local LAN' rule or use other mechanism to allow network traffic.
        /// </summary>
        void UnblockLocalLan();

        /// <summary>
        /// Update 'Local LAN' rule
        /// </summary>
        void AddLanRoutes();

        /// <summary>
        /// Update Network Lock rule for XV Dns on connection attempt or success
        /// </summary>
        /// <returns>Successfully updated or not</returns>
        bool AllowXvDns(VpnProtocol endpointProtocol);

        /// <summary>
        /// Remove Network Lock rule for XV Dns on connection failure
        /// </summary>
        /// <returns>Successfully updated or not</returns>
        bool BlockXvDns();

        /// <summary>
        /// Update Network Lock rule to block all dns requests
        /// </summary> 
        /// <returns>Successfully updated or not</returns>
        bool BlockAllDns();
    }
}
