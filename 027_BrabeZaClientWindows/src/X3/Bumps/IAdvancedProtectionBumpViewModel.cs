/*
 * Bump screen for advanced protection, marked IStateDriven. It has four settable blocking
 * switches, and each switch is paired with a read-only Has...Feature flag.
 * EnableAdvancedProtection and Close are its two actions.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.X3.Shared;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public interface IAdvancedProtectionBumpViewModel : IScreen, IStateDriven
    {
        bool BlockTrackers { get; set; }
        bool BlockMaliciousSites { get; set; }
        bool BlockAds { get; set; }
        bool BlockAdultSites { get; set; }

        bool HasBlockTrackersFeature { get; }
        bool HasBlockMaliciousSitesFeature { get; }
        bool HasBlockAdsFeature { get; }
        bool HasBlockAdultsSitesFeature { get; }

        void EnableAdvancedProtection();

        void Close();
    }
}
