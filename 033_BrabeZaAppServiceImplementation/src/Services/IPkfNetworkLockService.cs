using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    /// <summary>
    /// The setter lets callers mark the lock state by hand.
    /// </summary>
    public interface IPkfNetworkLockService
    {
        bool IsActive { get; set; }

        /// <summary>
        /// Remove Network Lock rules, only on session end
        /// </summary>
        bool SessionEnd();
    }
}
