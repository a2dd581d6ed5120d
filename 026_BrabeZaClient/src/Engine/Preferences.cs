/*
 * Holds the user-editable client settings as change-notifying properties and tracks whether they
 * differ from the saved values. Most setters go through SetProperty, and SplitTunneling raises its
 * own notification. The overridden NotifyOfPropertyChange marks the instance dirty whenever it
 * runs, and IsDirty itself is kept out of JSON. Whether WFP is available is decided from the OS
 * version: once at construction for WfpAvailable, and again on every read of
 * TrafficGuardAvailable.
 */
using System;
using System.Runtime.CompilerServices;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Common.Shared;
using BrabeZa.Utils;
using Newtonsoft.Json;

namespace BrabeZa.Client.Engine {
    public class Preferences
        : NotifyPropertyChangedBase {
        /// <summary>
        /// Defaults: ForceOptimizeNetwork is true, notifications are on, auto-connecting on
        /// unsecure networks is on and PkfTunnels is 1. All other fields start at their type
        /// default of false, null or zero.
        /// </summary>
        private bool _autoDetectProxy;
        private Boolean? _forceOptimizeNetwork = true;
        private VpnProtocol _protocol;
        private bool _launchOnStartup;
        private bool _startUIMinimized;
        private Boolean? _disableIpv6;
        private Boolean _autoconnect;
        private Boolean? _enableSoldavel;
        private Int32? _trafficGuardLevel;
        private Boolean _isWfpAvailable;
        private Boolean _notificationEnabled = true;
        private Boolean? _allowLANThroughTrafficGuard;
        private SplitTunneling _splitTunneling;
        private LightwayCipher _lightwayCipher;
        private Boolean _automaticallyConnectWithTrustedNetworks;
        private Boolean _automaticallyConnectWithUnsecureNetworks = true;
        private String[] _trustedWifiNetworks;
        private Boolean _networkLockEnabled;
        private Boolean _networkLockAllowLocal;
        private Boolean _enableLogging;
        private bool _clientAutoUpdateEnabled;
        private ThreatManagerSettings _threatManagerSettings;
        private Boolean _enableLightwayTurbo;
        private Int32 _pkfTunnels = 1;
        private Boolean _enableSendConnectionErrors;

        public virtual Boolean AutoDetectProxy {
            get { return _autoDetectProxy; }
            set { this.SetProperty(ref _autoDetectProxy, value); }
        }

        public Boolean ClientAutoUpdateEnabled {
            get { return _clientAutoUpdateEnabled; }
            set { this.SetProperty(ref _clientAutoUpdateEnabled, value); }
        }

        public virtual VpnProtocol Protocol {
            get { return _protocol; }
            set { this.SetProperty(ref _protocol, value); }
        }

        public virtual Boolean LaunchOnStartup {
            get { return _launchOnStartup; }
            set { this.SetProperty(ref _launchOnStartup, value); }
        }

        public Boolean StartUIMinimized {
            get { return _startUIMinimized; }
            set { this.SetProperty(ref _startUIMinimized, value); }
        }

        public virtual Boolean? DisableIpv6 {
            get { return _disableIpv6; }
            set { this.SetProperty(ref _disableIpv6, value); }
        }

        public virtual Boolean Autoconnect {
            get { return _autoconnect; }
            set { this.SetProperty(ref _autoconnect, value); }
        }

        public virtual Boolean? ForceOptimizeNetwork {
            get { return _forceOptimizeNetwork; }
            set { this.SetProperty(ref _forceOptimizeNetwork, value); }
        }

        public virtual Boolean? EnableSoldavel {
            get { return _enableSoldavel; }
            set { this.SetProperty(ref _enableSoldavel, value); }
        }

        public virtual Int32? TrafficGuardLevel {
            get { return _trafficGuardLevel; }
            set { this.SetProperty(ref _trafficGuardLevel, value); }
        }

        /// <summary>
        /// Recomputes the OS check on each read. WfpAvailable instead returns the value cached by
        /// the constructor, and neither property can be set.
        /// </summary>
        public virtual Boolean TrafficGuardAvailable {
            get { return IsWfpAvailable(); }
        }

        public virtual Boolean WfpAvailable {
            get { return _isWfpAvailable; }
        }

        /// <summary>
        /// Returns false only for OS version 6.1 with a blank service pack string. For example, 6.1
        /// with "Service Pack 1", 6.3 and 10.0 all give true.
        /// </summary>
        public static Boolean IsWfpAvailable() {
            OperatingSystem osVersionInfo = Environment.OSVersion;
            return osVersionInfo.Version.Major != 0x06 ||
                   osVersionInfo.Version.Minor != 0x01 ||
                   !String.IsNullOrWhiteSpace(osVersionInfo.ServicePack);
        }

        /// <summary>
        /// Compares whole Version values, so the build number counts. For example, 6.1.7600 and 6.1
        /// give false, while 6.1.7601 gives true.
        /// </summary>
        public static bool IsWfpAvailableForVersion(Version osVersion){
            return osVersion > new Version(6,1,7600);
        }

        public virtual Boolean? AllowLANThroughTrafficGuard {
            get { return _allowLANThroughTrafficGuard; }
            set { this.SetProperty(ref _allowLANThroughTrafficGuard, value); }
        }

        public virtual Boolean NotificationEnabled {
            get { return _notificationEnabled; }
            set { this.SetProperty(ref _notificationEnabled, value); }
        }

        // Is the current preferences instance different from the persisted
        // (saved) values
        [JsonIgnore]
        public Boolean IsDirty { get; set; }

        /// <summary>
        /// Raises the base notification first and then sets IsDirty. Any notification routed
        /// through this method marks the instance dirty, and clearing the flag is left to callers
        /// through its public setter.
        /// </summary>
        public override void NotifyOfPropertyChange([CallerMemberName] string propertyName = null){
            base.NotifyOfPropertyChange(propertyName);
            IsDirty = true;
        }

        /// <summary>
        /// Assigning SplitTunneling while the field is still null skips the setter's notification,
        /// so the new instance does not become dirty here.
        /// </summary>
        public Preferences() {
            SplitTunneling = new SplitTunneling();
            _isWfpAvailable = IsWfpAvailable();
            _threatManagerSettings = new ThreatManagerSettings();
        }

        public static Preferences CloneFrom(Preferences other) {
            return other.CloneJson();
        }

        public SplitTunneling SplitTunneling {
            get { return _splitTunneling; }
            set {
                // Notifies only when both the old and new values are non-null and not Equal.
                // SplitTunneling does not override Equals, so this compares references. Assigning
                // another instance notifies and marks the object dirty even when its contents are
                // identical, while editing the current sets in place does not. Assigning null, or
                // replacing a null value, stores the value silently.
                var changed = value != null && _splitTunneling != null && !_splitTunneling.Equals(value);
                _splitTunneling = value;
                if (changed) {
                    NotifyOfPropertyChange("SplitTunneling");
                }
            }
        }

        public LightwayCipher LightwayCipher {
            get { return _lightwayCipher; }
            set { this.SetProperty(ref _lightwayCipher, value); }
        }

        public virtual Boolean AutomaticallyConnectWithTrustedNetworks {
            get { return _automaticallyConnectWithTrustedNetworks; }
            set { this.SetProperty(ref _automaticallyConnectWithTrustedNetworks, value); }
        }

        public Boolean AutomaticallyConnectWithUnsecureNetworks {
            get { return _automaticallyConnectWithUnsecureNetworks; }
            set { this.SetProperty(ref _automaticallyConnectWithUnsecureNetworks, value); }
        }

        public String[] TrustedWifiNetworks {
            get { return _trustedWifiNetworks; }
            set { this.SetProperty(ref _trustedWifiNetworks, value); }
        }

        public Boolean EnableLogging {
            get { return _enableLogging; }
            set { this.SetProperty(ref _enableLogging, value); }
        }

        public ThreatManagerSettings ThreatManagerSettings {
            get { return _threatManagerSettings; }
            set { this.SetProperty(ref _threatManagerSettings, value); }
        }

        public Boolean EnableLightwayTurbo {
            get { return _enableLightwayTurbo; }
            set { this.SetProperty(ref _enableLightwayTurbo, value); }
        }

        public Int32 PkfTunnels {
            get { return _pkfTunnels; }
            set { this.SetProperty(ref _pkfTunnels, value); }
        }

        public Boolean EnableSendConnectionErrors {
            get { return _enableSendConnectionErrors; }
            set { this.SetProperty(ref _enableSendConnectionErrors, value); }
        }
    }
}
