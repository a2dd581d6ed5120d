/*
 * Advanced protection options screen with four settable blocking toggles, each paired with a
 * read-only Has...Feature flag. It also has protocol and threat-manager feature flags and an
 * OpenUrl action.
 */
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.Options.AdvancedProtection
{
    public interface IAdvancedProtectionOptionsViewModel : IScreen, IPreferenceEditingViewModel
    {
        bool BlockTrackers { get; set; }
        bool BlockMaliciousSites { get; set; }
        bool BlockAds { get; set; }
        bool BlockAdultsSites { get; set; }
        bool IsProtocolLightway { get; }
        bool HasThreatManagerFeature { get; }
        bool HasBlockTrackersFeature { get; }
        bool HasBlockMaliciousSitesFeature { get; }
        bool HasBlockAdsFeature { get; }
        bool HasBlockAdultsSitesFeature { get; }

        void OpenUrl();
    }
}
