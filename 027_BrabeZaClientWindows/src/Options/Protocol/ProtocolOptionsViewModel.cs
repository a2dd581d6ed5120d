/*
 * Backs the protocol options page: protocol choice, Lightway Turbo and its tunnel count, the
 * Lightway advanced dialog, and a dismissible Turbo banner. Visibility and enablement properties
 * combine build flavour, OEM flags, feature flags, threat manager state and split tunneling mode.
 * Every change goes through `IOptionsOperations.CanUpdateSettings`, and refused changes re-raise
 * notifications so the UI snaps back. `Preferences` must be assigned before most properties are
 * read, and its setter passes the same instance to the Lightway advanced dialog. A Turbo retention
 * bump can switch Turbo back on through `EnableLightwayTurbo`.
 */
namespace BrabeZa.Client.Windows.Options.Protocol
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Caliburn.Micro;
    using global::Common.Logging;
    using ILog = global::Common.Logging.ILog;
    using LogManager = global::Common.Logging.LogManager;
    using BrabeZa.Common.Shared.BuildConfig;
    using BrabeZa.Common.Shared.Extensions;
    using BrabeZa.Common.Shared.FeatureFlags;
    using BrabeZa.Common.Shared.ThreatManager;
    using BrabeZa.Client.Engine;
    using BrabeZa.Client.Windows.Main;
    using BrabeZa.Client.Windows.Managers;
    using BrabeZa.Client.Windows.Managers.Settings;
    using BrabeZa.Client.Windows.Managers.Urls;
    using BrabeZa.Client.Windows.Platform.Browsers;
    using BrabeZa.Common.Shared;
    using BrabeZa.Client.Windows.X3;
    using BrabeZa.Client.Windows.X3.Bumps;
    using BrabeZa.Utils;
    using BrabeZa.Utils.Services;
    using Languages;

    public partial class ProtocolOptionsViewModel : Screen, IProtocolOptionsViewModel, IPreferenceEditingViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger<ProtocolOptionsViewModel>();

        private readonly IDialogService _dialogService;
        private readonly IUserWebBrowser _browser;
        private readonly IOptionsOperations _optionsOperations;
        private readonly IWindowManager _windowManager;
        private readonly ILightwayAdvancedSettingsViewModel _lightwayAdvancedSettingsViewModel;
        private readonly ISettingsService _settingsService;
        private readonly IThreatManagerService _threatManagerService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IFeatureProvider _featureProvider;
        private readonly ILightwayTurboRetentionBumpViewModel _lightwayTurboRetentionBump;
        private Preferences _preferences;
        private TunnelItem _selectedTunnel;

        public ProtocolOptionsViewModel(IOptionsOperations optionsOperations,
            IUserWebBrowser browser,
            IDialogService dialogService,
            IWindowManager windowManager,
            ILightwayAdvancedSettingsViewModel lightwayAdvancedSettingsViewModel,
            ISettingsService settingsService,
            IThreatManagerService threatManagerService,
            IBuildConfigurationHelper buildConfigurationHelper,
            IFeatureProvider featureProvider,
            ILightwayTurboRetentionBumpViewModel lightwayTurboRetentionBump)
        {
            _browser = browser;
            _optionsOperations = optionsOperations;
            _dialogService = dialogService;
            _windowManager = windowManager;
            _lightwayAdvancedSettingsViewModel = lightwayAdvancedSettingsViewModel;
            _settingsService = settingsService;
            _threatManagerService = threatManagerService;
            _buildConfigurationHelper = buildConfigurationHelper;
            _featureProvider = featureProvider;
            _lightwayTurboRetentionBump = lightwayTurboRetentionBump;
            // The bump's "keep it on" event goes through the full Turbo setter, including its lock
            // check and protocol fallback.
            _lightwayTurboRetentionBump.OnKeepItOn += (_, __) => EnableLightwayTurbo();
        }

        /// <summary>
        /// Exactly two choices, valued 1 and 2. Any other stored tunnel count falls back to the
        /// first item.
        /// </summary>
        public List<TunnelItem> Tunnels { get; } = new List<TunnelItem>(2)
        {
            new TunnelItem(1, Languages.LanguageHelper.ReadKey("options.turbo_single_tunnel.text")),
            new TunnelItem(2, Languages.LanguageHelper.ReadKey("options.turbo_dual_tunnel.text"))
        };

        /// <summary>
        /// OpenVPN is hidden in the store build and in the OEM original version.
        /// </summary>
        public bool ShowOpenVPN => !_buildConfigurationHelper.IsMsStore &&
                                   !(_settingsService.Oem.IsOem && _settingsService.Oem.IsOriginalVersion);

        /// <summary>
        /// WireGuard has the same restrictions and is also hidden when the WireGuard feature flag
        /// is absent.
        /// </summary>
        public bool ShowWireGuard => !(_buildConfigurationHelper.IsMsStore ||
                                     (_settingsService.Oem.IsOem && _settingsService.Oem.IsOriginalVersion) ||
                                     !_featureProvider.HasFeature(Features.WireGuardProtocol));

        /// <summary>
        /// Reads `_preferences` directly, so `Preferences` must already be assigned.
        /// </summary>
        public bool CanSetNonLightway =>
            !(_buildConfigurationHelper.IsMsStore || _threatManagerService.IsEnabled(_preferences.ThreatManagerSettings));

        /// <summary>
        /// Split tunneling in internet or vpn mode blocks WireGuard and Turbo.
        /// </summary>
        public bool CanSetWireGuard => CanSetNonLightway && !HasSplitTunnelSettings;

        public bool CanSetLightwayTurbo => ProtocolSupportsLightwayTurbo() && !HasSplitTunnelSettings;

        public bool ShowThreatManagerProtocolsWarning =>
            !(_buildConfigurationHelper.IsMsStore ||
              (_settingsService.Oem.IsOem && _settingsService.Oem.IsOriginalVersion)) &&
            _threatManagerService.IsEnabled(_preferences.ThreatManagerSettings);

        public bool ShowThreatManagerWarningForWireGuard => !(_buildConfigurationHelper.IsMsStore ||
                                                            (_settingsService.Oem.IsOem &&
                                                             _settingsService.Oem.IsOriginalVersion)) &&
                                                            _threatManagerService.IsEnabled(
                                                                _preferences.ThreatManagerSettings) &&
                                                            _featureProvider.HasFeature(Features.WireGuardProtocol);

        public Preferences Preferences
        {
            get => _preferences;
            set
            {
                if (_preferences != value)
                {
                    // The dialog receives this same instance, so its `SaveSettings` writes the
                    // cipher straight into these preferences.
                    _lightwayAdvancedSettingsViewModel.Preferences = value;
                    _preferences = value;
                    // For example, a stored `PkfTunnels` of 2 selects the dual item, while 0 or 3
                    // selects `Tunnels[0]`. The backing field is set directly, which skips the
                    // confirmation flow.
                    _selectedTunnel = Tunnels.FirstOrDefault(x => x.Value == _preferences.PkfTunnels) ?? Tunnels[0];
                    // An empty property name refreshes every binding, since nearly all properties
                    // depend on `Preferences`.
                    NotifyOfPropertyChange(string.Empty);
                }
            }
        }

        public VpnProtocol Protocol
        {
            get => Preferences.Protocol;
            set
            {
                Preferences.Protocol = value;
                NotifyOfPropertyChange();
                // Turbo support depends on the protocol, so its availability is re-raised.
                NotifyOfPropertyChange(() => CanSetLightwayTurbo);
            }
        }

        public TunnelItem SelectedTunnel
        {
            get => _selectedTunnel;
            // The change is confirmed asynchronously, and this setter does not wait for it to
            // finish.
            set => ConfirmTunnelChange(value).ToAsyncVoid();
        }

        private async Task ConfirmTunnelChange(TunnelItem tunnel)
        {
            // Re-selecting the current tunnel count does nothing.
            if (tunnel?.Value == _selectedTunnel?.Value)
            {
                return;
            }

            var originalTunnel = _selectedTunnel;
            // The new value is shown first, so the selector displays the user's pick while the
            // lock check runs after the yield.
            _selectedTunnel = tunnel;
            NotifyOfPropertyChange(nameof(SelectedTunnel));
            // The built-in Pkf selection check is asynchronous and blocks
            // the UI, so we need to notify it right away and wait till changing
            // the selector back to its original value
            await Task.Yield();

            if (!_optionsOperations.CanUpdateSettings())
            {
                // Restores the previous item and re-raises the property so the selector moves
                // back.
                _selectedTunnel = originalTunnel;
                NotifyOfPropertyChange(nameof(SelectedTunnel));
            }
            else if (Tunnels.Any(x => x.Value == tunnel.Value))
            {
                // `PkfTunnels` is written only when the chosen value matches one of the two items.
                _selectedTunnel = Tunnels.FirstOrDefault(x => x.Value == tunnel.Value) ?? Tunnels[0];
                Preferences.PkfTunnels = _selectedTunnel.Value;
            }

            NotifyOfPropertyChange(nameof(TunnelSelectorEnabled));
        }

        public bool TunnelSelectorEnabled
        {
            get
            {
                var tunnel = SelectedTunnel;
                // Only true when a tunnel item is selected while turbo is on.
                return tunnel != null && LightwayTurboEnabled;
            }
        }

        public void SetProtocol(VpnProtocol protocol)
        {
            // Evaluated left to right with short-circuiting, so the weak-protocol dialog appears
            // only if the first check passes, and the lock is checked last.
            if (CheckSelectedAutoIsChanging(protocol, Protocol) &&
                CheckSelectedProtocolIsWeak(protocol, Protocol) &&
                _optionsOperations.CanUpdateSettings())
            {
                Protocol = protocol;
            }
            else
            {
                // Raising `Protocol` without changing it makes bound controls return to the stored
                // protocol.
                NotifyOfPropertyChange(nameof(Protocol));
            }
        }

        public void LightwayAdvancedOptions()
        {
            if (!_optionsOperations.CanUpdateSettings())
            {
                return;
            }

            // Opens the advanced dialog modally with the shared `Preferences` instance.
            _windowManager.ShowDialog(_lightwayAdvancedSettingsViewModel);
        }

        public void LearnMoreLightwayTurbo()
        {
            _browser.OpenUrl(u =>
            {
                try
                {
                    // The link comes from a string feature value. Any exception while building the
                    // `Uri` falls back to the browser's error-support URL.
                    return new Uri(_featureProvider.GetStringFeatureValue("windows_kdt_2111_lightway_turbo_learn_more"));
                }
                catch (Exception)
                {
                    return u.ErrorSupport;
                }
            });
        }

        public event EventHandler OnLightwayTurboTurnedOff;

        public void CloseBanner()
        {
            // Stored through the settings service and then re-raised so the banner hides.
            _settingsService.LightwayTurboOptionsBannerClosed = true;
            NotifyOfPropertyChange(nameof(CanShowLightwayTurboBanner));
        }

        public void EnableLightwayTurbo()
        {
            LightwayTurboEnabled = true;
        }

        public bool HasSplitTunnelSettings => Preferences.SplitTunneling.Mode.IsOneOf(
            SplitTunnelingSettings.internet,
            SplitTunnelingSettings.vpn);

        public bool LightwayTurboEnabled
        {
            get => Preferences.EnableLightwayTurbo;
            set
            {
                if (!_optionsOperations.CanUpdateSettings())
                {
                    return;
                }

                // The preference is written before the protocol adjustment below, even if that
                // protocol change is later declined.
                Preferences.EnableLightwayTurbo = value;

                // Note that, as a fallback, we allow switching users to non-turbo-capable protocols.
                // In order to do so, we disable the Lightway Turbo option
                if (value && !ProtocolSupportsLightwayTurbo())
                {
                    // Turning Turbo on while on an unsupported protocol attempts a switch to
                    // Automatic, which goes through the same checks and dialogs as a user pick.
                    SetProtocol(VpnProtocol.Automatic);
                }
                else if (!value && ProtocolSupportsLightwayTurbo())
                {
                    // Raised only when Turbo is turned off on a protocol that supports it.
                    OnLightwayTurboTurnedOff?.Invoke(this, EventArgs.Empty);
                }

                NotifyOfPropertyChange();
                NotifyOfPropertyChange(nameof(CanShowTryNow));
                // The tunnel selector is enabled only while Turbo is on, so it is re-raised here.
                NotifyOfPropertyChange(nameof(TunnelSelectorEnabled));
            }
        }

        public bool CanShowLightwayTurbo => _featureProvider.HasFeature(Features.LightwayTurboSupportFromService) &&
                                     !_buildConfigurationHelper.IsMsStore &&
                                     !(_settingsService.Oem.IsOem && _settingsService.Oem.IsOriginalVersion);

        /// <summary>
        /// "Try now" needs the banner still open, no blocking split tunnel mode, a Turbo-capable
        /// protocol, and Turbo currently off.
        /// </summary>
        public bool CanShowTryNow => CanShowLightwayTurboBanner &&
                                     !HasSplitTunnelSettings &&
                                     CanSetLightwayTurbo &&
                                     !LightwayTurboEnabled;

        public bool CanShowLightwayTurboBanner => !_settingsService.LightwayTurboOptionsBannerClosed;

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Refreshes every binding on activation, then raises `SelectedTunnel` again
            // explicitly.
            NotifyOfPropertyChange(string.Empty);
            NotifyOfPropertyChange(nameof(SelectedTunnel));
            await base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Shows a confirmation dialog only when moving from Automatic to PPTP. Approval requires
        /// the OK result, and every other transition is approved without a dialog.
        /// </summary>
        private bool CheckSelectedProtocolIsWeak(VpnProtocol newProtocol, VpnProtocol currentProtocol)
        {
            var changeApproved = true;

            if (currentProtocol == VpnProtocol.Automatic &&
                currentProtocol != newProtocol &&
                newProtocol == VpnProtocol.Pptp)
            {
                var result = _dialogService.ShowGenericDialog(new GenericDialogParams
                {
                    MessageText = LanguageHelper.ReadKey("l2tp_pptp_protocol_change_dialog.l2tp_description.text"),
                    CaptionText = LanguageHelper.ReadKey("l2tp_pptp_protocol_change_dialog.caption"),
                    OkText = LanguageHelper.ReadKey("l2tp_pptp_protocol_change_dialog.ok_btton_label"),
                    IsCancelVisible = true,
                    WindowHeight = 166,
                    WindowTitleText = LanguageHelper.ReadKey("l2tp_pptp_protocol_change_dialog.title")
                });
                changeApproved = result.Item1 == MessageBoxResult.OK;
            }

            return changeApproved;
        }

        /// <summary>
        /// Only Automatic and Lightway UDP support Turbo.
        /// </summary>
        private bool ProtocolSupportsLightwayTurbo()
        {
            return Preferences.Protocol.IsOneOf(
                VpnProtocol.Automatic,
                VpnProtocol.LightwayUdp);
        }
    }

    /// <summary>
    /// A tunnel count paired with its localized label, used as a selector item.
    /// </summary>
    public class TunnelItem
    {
        public TunnelItem(int value, string displayName)
        {
            Value = value;
            DisplayName = displayName;
        }

        public int Value { get; }

        public string DisplayName { get; }
    }
}
