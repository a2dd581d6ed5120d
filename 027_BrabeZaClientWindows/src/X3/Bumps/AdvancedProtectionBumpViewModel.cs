/*
 * Offers a prompt to turn on the threat manager's blocking options, checked on each transition to
 * Connected when feature flags and settings allow it. CanActivate loads a copy of the saved threat
 * manager settings into ThreatManagerSettings, the Block toggles edit that copy, and
 * EnableAdvancedProtection writes it back with the preferences before closing and reconnecting.
 * Close clears the settings flag that CanActivate reads, so the prompt stays away once it has been
 * dismissed or accepted.
 */
using System;
using System.Reactive.Linq;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.ThreatManager;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    internal class AdvancedProtectionBumpViewModel : Screen, IAdvancedProtectionBumpViewModel
    {
        private readonly IPreferencesService _preferencesService;
        private readonly ISettingsService _settingsService;
        private readonly IFeatureProvider _featureProvider;

        public AdvancedProtectionBumpViewModel(IPreferencesService preferencesService,
            ISettingsService settingsService,
            IApplicationCoreService coreService,
            ISyncContext syncContext,
            IThreatManagerService threatManagerService,
            IFeatureProvider featureProvider)
        {
            _settingsService = settingsService;
            _featureProvider = featureProvider;
            _preferencesService = preferencesService;

            // Every Connected status re-runs the check on the dispatcher scheduler, so activation
            // and the property reads it triggers happen on the UI thread.
            coreService.StatusChanges
                .Where(x => x.Status == ApplicationStatus.Connected)
                .ObserveOn(syncContext.DispatcherScheduler)
                .Subscribe(_ =>
                {
                    if (CanActivate())
                    {
                        ScreenExtensions.TryActivateAsync(this);
                    }
                });
        }

        public ThreatManagerSettings ThreatManagerSettings { get; set; }

        public IState<ApplicationStatus, StatusParams> CurrentState { get; set; }

        public bool BlockTrackers
        {
            get => ThreatManagerSettings.BlockTrackers;
            set
            {
                // Writes made before CanActivate has loaded settings are dropped instead of being
                // stored.
                if (ThreatManagerSettings == null)
                {
                    return;
                }
                ThreatManagerSettings.BlockTrackers = value;
                NotifyOfPropertyChange();
            }
        }

        public bool BlockMaliciousSites
        {
            get => ThreatManagerSettings.BlockMaliciousSites;
            set
            {
                if (ThreatManagerSettings == null)
                {
                    return;
                }
                ThreatManagerSettings.BlockMaliciousSites = value;
                NotifyOfPropertyChange();
            }
        }

        public bool BlockAds
        {
            get => ThreatManagerSettings.BlockAds;
            set
            {
                if (ThreatManagerSettings == null)
                {
                    return;
                }
                ThreatManagerSettings.BlockAds = value;
                NotifyOfPropertyChange();
            }
        }

        public bool BlockAdultSites
        {
            get => ThreatManagerSettings.BlockAdultsSites;
            set
            {
                if (ThreatManagerSettings == null)
                {
                    return;
                }
                ThreatManagerSettings.BlockAdultsSites = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Each flag is asked of the feature provider on every read; CanActivate needs at least one
        /// of the four to be on.
        /// </summary>
        public bool HasBlockTrackersFeature => _featureProvider.HasFeature(Features.ThreatManagerBlockTrackersSites);
        public bool HasBlockMaliciousSitesFeature => _featureProvider.HasFeature(Features.ThreatManagerBlockMaliciousSites);
        public bool HasBlockAdsFeature => _featureProvider.HasFeature(Features.ThreatManagerBlockAds);
        public bool HasBlockAdultsSitesFeature => _featureProvider.HasFeature(Features.ThreatManagerBlockAdultsSites);

        public void EnableAdvancedProtection()
        {
            // Works on a clone, so the live preferences change only through SetPreferences.
            var preferences = Preferences.CloneFrom(_preferencesService.Preferences);

            // Sstp, LightwayUdp and Udp are kept as they are; any other protocol is replaced with
            // Udp before saving.
            if (preferences.Protocol != VpnProtocol.Sstp && preferences.Protocol != VpnProtocol.LightwayUdp && preferences.Protocol != VpnProtocol.Udp)
            {
                preferences.Protocol = VpnProtocol.Udp;
            }

            // Stores the copy the toggles edited, not the settings currently held by the service.
            preferences.ThreatManagerSettings = ThreatManagerSettings;

            _preferencesService.SetPreferences(preferences);
            Close();

            // CurrentState must be assigned before this runs; when already connected, the
            // Reconnect transition fires after the preferences are saved.
            if (CurrentState.Status == ApplicationStatus.Connected)
            {
                CurrentState.GetTransition("Reconnect").Execute(null);
            }
        }

        public void Close()
        {
            // Clearing this flag makes every later CanActivate return false.
            _settingsService.ShowAdvancedProtectionBump = false;
            ScreenExtensions.TryDeactivateAsync(this, true);
        }

        private bool CanActivate()
        {
            // && binds tighter than ||, so the first group is true only when all four features are
            // missing; either settings flag can also veto the prompt.
            if (!HasBlockAdultsSitesFeature && !HasBlockTrackersFeature && !HasBlockAdsFeature && !HasBlockMaliciousSitesFeature ||
                _settingsService.HasWhatsNewAdvancedProtectionBeenShown || !_settingsService.ShowAdvancedProtectionBump)
            {
                return false;
            }
            ThreatManagerSettings = Preferences.CloneFrom(_preferencesService.Preferences)?.ThreatManagerSettings;

            // Example: with all four options already on, the result is false and nothing is shown;
            // if any one is off, the prompt activates.
            return ThreatManagerSettings != null && (!ThreatManagerSettings.BlockMaliciousSites || !ThreatManagerSettings.BlockAdultsSites ||
                                                     !ThreatManagerSettings.BlockTrackers || !ThreatManagerSettings.BlockAds);
        }
    }
}
