/*
 * General options screen that edits Preferences. It has settable toggles for privacy guard, LAN
 * through traffic guard and split tunneling, read-only availability flags, a nested
 * split-tunneling settings view model and a SplitTunnelingSettings action.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.X3;

namespace BrabeZa.Client.Windows.Options.General
{
    public interface IGeneralOptionsViewModel : IScreen, IPreferenceEditingViewModel
    {
        IManageSplitTunnelingSettingsViewModel SplitTunnelingSettingsViewModel { get; }
        bool PrivacyGuardEnabled { get; set; }
        bool AllowLANThroughTrafficGuard { get; set; }
        bool IsSplitTunnelingEnabled { get; set; }
        bool ClientAutoUpdateAvailable { get; }
        bool IsDcoEnabled { get; }

        bool SetSplitTunnelingEnabled { get; }
        void SplitTunnelingSettings();

        bool SetNotificationSettingsEnabled { get; }

    }
}
