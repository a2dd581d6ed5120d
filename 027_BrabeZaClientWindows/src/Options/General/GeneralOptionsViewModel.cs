/*
 * View model for the general options page. The owner assigns a shared Preferences object. Each
 * toggle setter checks whether the options operations allow updates, writes into that object and
 * raises its own change. The availability properties query feature flags inside try blocks, so a
 * failing provider hides the option instead of throwing. On activation, the split-tunneling
 * dialog's view model receives the same Preferences instance, so edits made in that dialog land in
 * the same object.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using Caliburn.Micro;
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.X3;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.Client.Windows.Options.General
{
    [Export(typeof(IGeneralOptionsViewModel))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needs a lot of services. Considering no spaghetti was added and no unexpected states are handled, this is okay.")]
    public class GeneralOptionsViewModel : Screen, IGeneralOptionsViewModel
    {
        /// <summary>
        /// Receives a warning whenever a feature or settings check throws.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger<GeneralOptionsViewModel>();

        private readonly IOptionsOperations _optionsOperations;
        private readonly IWindowManager _windowManager;
        private readonly IManageSplitTunnelingSettingsViewModel _splitTunnelingSettingsViewModel;
        private readonly IFeatureProvider _featureProvider;
        private readonly ISettingsService _settingsService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        private Preferences _preferences;

        [ImportingConstructor]
        public GeneralOptionsViewModel(IOptionsOperations optionsOperations, IWindowManager windowManager, IManageSplitTunnelingSettingsViewModel splitTunnelingSettingsViewModel, IFeatureProvider featureProvider, ISettingsService settingsService, IBuildConfigurationHelper buildConfigurationHelper)
        {
            _optionsOperations = optionsOperations;
            _windowManager = windowManager;
            _splitTunnelingSettingsViewModel = splitTunnelingSettingsViewModel;
            _featureProvider = featureProvider;
            _settingsService = settingsService;
            _buildConfigurationHelper = buildConfigurationHelper;
        }

        public IManageSplitTunnelingSettingsViewModel SplitTunnelingSettingsViewModel => _splitTunnelingSettingsViewModel;

        public Preferences Preferences
        {
            get => _preferences;
            set
            {
                if (_preferences != value)
                {
                    _preferences = value;
                    // An empty property name makes every binding re-read from the new preferences.
                    NotifyOfPropertyChange(string.Empty);
                }
            }
        }

        public bool PrivacyGuardEnabled
        {
            // The lifted comparison yields false when no preferences are assigned. Any level above
            // zero reads as enabled.
            get => Preferences?.TrafficGuardLevel > 0;

            set
            {
                if (!_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                // Writes only levels 1 or 0. For example, a stored level of 2 reads as true, but
                // toggling off and on again stores 1.
                Preferences.TrafficGuardLevel = value ? 1 : 0;
                NotifyOfPropertyChange(nameof(PrivacyGuardEnabled));

                // reset to default
                if (!value)
                {
                    // Turning the guard off resets LAN access to allowed through that property's
                    // setter, which repeats the update check and raises its own change.
                    AllowLANThroughTrafficGuard = true;
                }
            }
        }

        public bool ClientAutoUpdateAvailable
        {
            get
            {
                try
                {
                    return _featureProvider.HasFeature(Features.ClientAutoUpgradeFeature);
                }
                catch (Exception e)
                {
                    // A failing feature check is logged and reported as unavailable.
                    Log.Warn(e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets and sets whether to allow access to devices on the local network (such as printers, servers, etc) when privacy guard is enabled.
        /// </summary>
        public bool AllowLANThroughTrafficGuard
        {
            // True only when the preference is true and WfpAvailable is also true. A stored true
            // therefore reads as false when WfpAvailable is false.
            get => Preferences != null ? Preferences.AllowLANThroughTrafficGuard == true && Preferences.WfpAvailable : false;

            set
            {
                if (!_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                Preferences.AllowLANThroughTrafficGuard = value;
                NotifyOfPropertyChange(nameof(AllowLANThroughTrafficGuard));
            }
        }

        public bool IsSplitTunnelingAvailable
        {
            get
            {
                try
                {
                    // Store builds never offer split tunneling, whatever the feature flag says.
                    if (_buildConfigurationHelper.IsMsStore)
                    {
                        return false;
                    }

                    // Split tunneling is also hidden when the settings report both IsOem and
                    // IsOriginalVersion.
                    bool isBrabeZaOem = _settingsService.Oem.IsOem && _settingsService.Oem.IsOriginalVersion;
                    return _featureProvider.HasFeature(Features.SplitTunnelingFeature) && !isBrabeZaOem;
                }
                catch (Exception e)
                {
                    Log.Warn(e.Message);
                    return false;
                }
            }
        }

        public bool IsSplitTunnelingEnabled
        {
            // Any mode other than disabled counts as enabled.
            get => Preferences != null && Preferences.SplitTunneling.Mode != BrabeZa.Client.Engine.SplitTunnelingSettings.disabled;

            set
            {
                if (!_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                if (value)
                {
                    // Enabling always selects internet mode, replacing any other non-disabled mode
                    // that was set before.
                    Preferences.SplitTunneling.Mode = BrabeZa.Client.Engine.SplitTunnelingSettings.internet;
                }
                else
                {
                    Preferences.SplitTunneling.Mode = BrabeZa.Client.Engine.SplitTunnelingSettings.disabled;
                }

                NotifyOfPropertyChange(nameof(IsSplitTunnelingEnabled));
            }
        }

        public bool IsDcoEnabled
        {
            get
            {
                try
                {
                    return _featureProvider.HasFeature(Features.EnableDcoFeature);
                }
                catch (Exception e)
                {
                    // Treats a failing check as the feature being off.
                    Log.Warn(e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// False only when the selected protocol is Sstp.
        /// </summary>
        public bool SetSplitTunnelingEnabled => Preferences.Protocol != VpnProtocol.Sstp;

        public void SplitTunnelingSettings()
        {
            if (!_optionsOperations.CanUpdateSettings())
            {
                return;
            }

            // Shows the split-tunneling dialog modally. It works on the Preferences handed over
            // during activation.
            _windowManager.ShowDialog(_splitTunnelingSettingsViewModel);
        }

        /// <summary>
        /// The notification settings are enabled only for OEM settings.
        /// </summary>
        public bool SetNotificationSettingsEnabled => _settingsService.Oem.IsOem;

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Handed over before base activation so the dialog edits the same preferences object
            // as this page.
            _splitTunnelingSettingsViewModel.Preferences = Preferences;
            await base.OnActivateAsync(cancellationToken);

            // Raised again on each activation because the protocol may have changed while the page
            // was inactive.
            NotifyOfPropertyChange(nameof(SetSplitTunnelingEnabled));
        }
    }
}
