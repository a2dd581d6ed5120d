using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    /// <summary>
    /// Chooses between PKF and Network Lock for each endpoint.
    /// </summary>
    public interface IPkfService
    {
        /// <summary>
        /// Check if Pkf is enabled by user
        /// </summary>
        /// <returns>Indicates if the pkf should be used</returns>
        bool IsAllowed();

        /// <summary>
        /// Check if one of the conditions( NORVALIN-14572 [AC] [Post NORVALIN-11884] App / Shared Lib Changes - Activate PKF for 2xIKEv2_UDP endpoints whose source IP is not yet trusted):
        /// 1) Pkf is enabled for the current protocol
        /// 2) Source IP is untrusted
        /// </summary>
        /// <returns>True, if pkf should be applied on endpoint,otherwise - Network lock</returns>
        bool IsConditionMet(IVpnEndpoint endpoint);

    }
}
