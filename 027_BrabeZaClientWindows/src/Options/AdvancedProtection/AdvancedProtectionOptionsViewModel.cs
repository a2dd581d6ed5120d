using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.Options.AdvancedProtection
{
    public partial class AdvancedProtectionOptionsViewModel : Caliburn.Micro.Screen, IAdvancedProtectionOptionsViewModel
    {
        private Preferences _preferences;
        private readonly IUserWebBrowser _browser;
        private readonly IOptionsOperations _optionsOperations;
        private readonly IFeatureProvider _featureProvider;

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="browser">User web browser.</param>
        /// <param name="optionsOperations">user preferences operations</param>
        /// <param name="featureProvider">Feature provider.</param>
        public AdvancedProtectionOptionsViewModel(
            IUserWebBrowser browser,
            IOptionsOperations optionsOperations,
            IFeatureProvider featureProvider)
        {
            _browser = browser;
            _optionsOperations = optionsOperations;
            _featureProvider = featureProvider;

            // The handler stays attached for the life of the feature provider, which therefore
            // keeps this view model alive.
            _featureProvider.FeatureChanged += OnFeatureChanged;
        }

        /// <summary>
        /// Block Trackers Settings
        /// </summary>
        public bool BlockTrackers
        {
            // Returns false until Preferences is assigned; this assumes ThreatManagerSettings is
            // never null once Preferences exists.
            get => Preferences?.ThreatManagerSettings.BlockTrackers ?? false;
            set
            {
                // When there are no preferences yet, or settings cannot be updated, the value is
                // dropped without notification, so the checkbox may keep showing the user's click
                // while the getter still returns the stored value.
                if (Preferences == null || !_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                Preferences.ThreatManagerSettings.BlockTrackers = value;
                // Runs on every change, turning an option off as well as on, so any toggle moves a
                // non-Lightway protocol to Auto before the view is told of the new value.
                EnsureLightwayProtocol();
                NotifyOfPropertyChange(nameof(BlockTrackers));
            }
        }

        /// <summary>
        /// Block Malicious Sites Settings
        /// </summary>
        public bool BlockMaliciousSites
        {
            get => Preferences?.ThreatManagerSettings.BlockMaliciousSites ?? false;
            set
            {
                if (Preferences == null || !_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                Preferences.ThreatManagerSettings.BlockMaliciousSites = value;
                EnsureLightwayProtocol();
                NotifyOfPropertyChange(nameof(BlockMaliciousSites));
            }
        }

        /// <summary>
        /// Block Ads Settings
        /// </summary>
        public bool BlockAds
        {
            get => Preferences?.ThreatManagerSettings.BlockAds ?? false;
            set
            {
                if (Preferences == null || !_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                Preferences.ThreatManagerSettings.BlockAds = value;
                EnsureLightwayProtocol();
                NotifyOfPropertyChange(nameof(BlockAds));
            }
        }

        /// <summary>
        /// Block Adults Sites Settings
        /// </summary>
        public bool BlockAdultsSites
        {
            get => Preferences?.ThreatManagerSettings.BlockAdultsSites ?? false;
            set
            {
                if (Preferences == null || !_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                Preferences.ThreatManagerSettings.BlockAdultsSites = value;
                EnsureLightwayProtocol();
                NotifyOfPropertyChange(nameof(BlockAdultsSites));
            }
        }

        /// <summary>
        /// Returns built-in Lightway is selected vpn protocol
        /// </summary>
        public bool IsProtocolLightway
        {
            // Auto counts as compatible here, so EnsureLightwayProtocol never overwrites Auto or
            // either Lightway variant; adding a protocol to this list keeps it from being reset
            // when a block option changes.
            get => Preferences?.Protocol == VpnProtocol.Automatic
                   || Preferences?.Protocol == VpnProtocol.LightwayUdp
                   || Preferences?.Protocol == VpnProtocol.LightwayTcp;
        }

        /// <summary>
        /// Return true if the threat manager feature is available.
        /// </summary>
        public bool HasThreatManagerFeature => HasBlockTrackersFeature || HasBlockMaliciousSitesFeature;
        /// <summary>
        /// Return true if the block trackers feature is available.
        /// </summary>
        public bool HasBlockTrackersFeature => _featureProvider.HasFeature(Features.BlockTrackers);
        /// <summary>
        /// Return true if the block malicious sites feature is available.
        /// </summary>
        public bool HasBlockMaliciousSitesFeature => _featureProvider.HasFeature(Features.BlockMaliciousSites);
        /// <summary>
        /// Return true if the block ads feature is available.
        /// </summary>
        public bool HasBlockAdsFeature => _featureProvider.HasFeature(Features.BlockAds);
        /// <summary>
        /// Return true if the block adults sites feature is available.
        /// </summary>
        public bool HasBlockAdultsSitesFeature => _featureProvider.HasFeature(Features.BlockAdultsSites);

        /// <summary>
        /// Advanced protection options.
        /// </summary>
        public Preferences Preferences
        {
            get => _preferences;
            // Set raises change notification for Preferences only; the Block options and
            // IsProtocolLightway read through it and are refreshed in OnActivate.
            set => Set(ref _preferences, value);
        }

        /// <summary>
        /// The link is selected from the browser's provider rather than held as a string here.
        /// </summary>
        public void OpenUrl() => _browser.OpenUrl(provider => provider.LearnMoreAdvancedProtection);

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);

            // Re-raised on each activation because the values come from Preferences, which may
            // have been replaced or edited while the screen was inactive.
            NotifyOfPropertyChange(nameof(BlockTrackers));
            NotifyOfPropertyChange(nameof(BlockMaliciousSites));
            NotifyOfPropertyChange(nameof(BlockAds));
            NotifyOfPropertyChange(nameof(BlockAdultsSites));
            NotifyOfPropertyChange(nameof(IsProtocolLightway));

            // Feature availability can change with the user's plan between activations, so the Has
            // properties are re-read here as well as through OnFeatureChanged.
            RefreshPermissions();
        }

        /// <summary>
        /// Switches protocol to automatic selection if the selected protocol is not built-in Lightway.
        /// </summary>
        private void EnsureLightwayProtocol()
        {
            if (!IsProtocolLightway)
            {
                // Only the protocol is changed; no notification for IsProtocolLightway is raised
                // here, so a view bound to it keeps the old value until OnActivate runs again.
                Preferences.Protocol = VpnProtocol.Automatic;
            }
        }

        /// <summary>
        /// Refresh permissions.
        /// </summary>
        private void RefreshPermissions()
        {
            NotifyOfPropertyChange(nameof(HasBlockAdultsSitesFeature));
            NotifyOfPropertyChange(nameof(HasBlockAdsFeature));
            NotifyOfPropertyChange(nameof(HasBlockTrackersFeature));
            NotifyOfPropertyChange(nameof(HasBlockMaliciousSitesFeature));
            // Raised last so the combined flag is read after the flags it is built from.
            NotifyOfPropertyChange(nameof(HasThreatManagerFeature));
        }
    }
}
