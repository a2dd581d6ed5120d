/*
 * Declares the change-notifying store of user and application settings: version markers, one-time
 * flags for hints, bumps and what's-new screens already shown, counters, timestamps, shortcuts,
 * language, OEM details, and grouped timing and testing settings. Most members are read-write.
 * CurrentVersion, Oem and IsMsStoreOriginal are read-only, and the OEM cancellation flag and the
 * free-trial email are set only through dedicated methods. Upgrade is declared here as well as on
 * IUpgradeManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrabeZa.Client.Windows.Options.Shortcut;

namespace BrabeZa.Client.Windows.Managers.Settings
{
    /// <summary>
    /// Unknown has the value zero, so an unset OemManufacturer reads as Unknown.
    /// </summary>
    public enum OemManufacturer
    {
        Unknown,
        Hp,
        Acer,
        Dynabook,
        Dell,
        Samsung
    }

    public interface ISettingsService : INotifyPropertyChanged
    {
        /// <summary>
        /// Read-only here, whereas LastRunVersion and LastActivatedVersion can be written through
        /// this interface.
        /// </summary>
        Version CurrentVersion { get; }
        Version LastRunVersion { get; set; }
        Version LastActivatedVersion { get; set; }

        bool IsBrowserExtensionNotificationClosed { get; set; }

        bool HasPreConnectionHintBeenShown { get; set; }
        bool HasPostConnectionHintBeenShown { get; set; }

        /// <summary>
        /// The collection type is read-only, so changes replace the whole collection through the
        /// setter instead of editing it in place.
        /// </summary>
        IReadOnlyCollection<string> ConnectionTimeInfo { get; set; }
        string CurrentLanguage { get; set; }

        bool DidUserSeeTheWeakProtocolMessage { get; set; }
        int TimesToLaunchBeforeBrowserPromo { get; set; }
        /// <summary>
        /// Set as a whole array.
        /// </summary>
        ShortcutInfo[] Shortcuts { get; set; }
        bool ShowShortcutsAfterVPNConnects { get; set; }

        /// <summary>
        /// Nullable, so null is a third state distinct from true and false.
        /// </summary>
        bool? IsFirstTimeInstallation { get; set; }
        /// <summary>
        /// These activation times are nullable, unlike the non-nullable LastIAMChangeTime below.
        /// </summary>
        DateTime? FreeTrialActivationTime { get; set; }
        DateTime? KnownPaidActivationTime { get; set; }
        bool HasShortcutsHintBeenShown { get; set; }
        bool HasBugReportHintBeenShown { get; set; }
        bool HasWhatsNewLightwayPostQuantumBeenShown { get; set; }
        OemSettings Oem { get; }
        bool IsMsStoreOriginal { get; }
        void SetOemIsCancelled(bool isCancelled);
        void SetFreeTrialEmail(string freeTrailEmail);

        DateTime LastIAMChangeTime { get; set; }
        int LastSeenIAMIndex { get; set; }

        /// <summary>
        /// Grouped settings objects, each replaceable as a whole through its setter.
        /// </summary>
        TimingSettings Timings { get; set; }
        TestingSettings Testing { get; set; }
        string LocationPickerWindowPlacement { get; set; }
        bool HasConnectedSuccessfully { get; set; }
        bool IsSetUpOtherDevicesUsed { get; set; }
        int SuccessfullyConnectCount { get; set; }
        DateTime? SetupOtherDevicesBumpLastShownTime { get; set; }
        DateTime? LastLogonTime { get; set; }
        /// <summary>
        /// Separate flags for the 1-day and 5-day showings let each be recorded on its own.
        /// </summary>
        bool SetPasswordBumpHasBeenShownAfter1Day { get; set; }
        bool SetPasswordBumpHasBeenShownAfter5Day { get; set; }
        DateTime? SetPasswordBumpLastShownTimeForPaid { get; set; }

        bool ShowSuccessfulUpdate { get; set; }

        bool HasWhatsNewAdvancedProtectionBeenShown { get; set; }
        bool ShowAdvancedProtectionBump { get; set; }

        bool ShowEnableLightwayTurboBump { get; set; }
        bool DipNotConfiguredBumpShown { get; set; }
        bool LightwayTurboOptionsBannerClosed { get; set; }

        void Upgrade();
    }
}
