/*
 * User preferences that raise property-change notifications and track unsaved edits. Settings are
 * stored through SetProperty on backing fields, and the overridden NotifyOfPropertyChange also
 * sets IsDirty on every call. A caller can clear IsDirty after saving and check it later.
 * SplitTunneling bypasses SetProperty and notifies only on a real replacement, WFP availability
 * comes from the running OS version, and CloneFrom hands copying to CloneJson.
 */
using System;
using Newtonsoft.Json;
using BrabeZa.Utils;
using BrabeZa.Client.Engine.Dto;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BrabeZa.Client.Engine
{
    public class Preferences : NotifyPropertyChangedBase
    {
        private bool _autoDetectProxy;
        private VpnProtocol _protocol;
        private bool _launchOnStartup;
        private bool _startUIMinimized;
        /// <summary>
        /// Nullable flags start as null, a third state distinct from true and false.
        /// </summary>
        private bool? _disableIpv6;
        private bool _autoconnect;
        /// <summary>
        /// Starts as true rather than null, so a new instance has ForceOptimizeNetwork on.
        /// </summary>
        private bool? _forceOptimizeNetwork = true;
        private bool? _enableSoldavel;
        private int? _trafficGuardLevel;
        /// <summary>
        /// Computed once in the constructor and exposed read-only through WfpAvailable.
        /// </summary>
        private bool _isWfpAvailable;
        private bool? _allowLANThroughTrafficGuard;
        /// <summary>
        /// These three flags start true, while the other plain bool settings start false.
        /// </summary>
        private bool _connectionStatusNotification = true;
        private bool _automaticallyConnectWithUnsecureNetworks = true;
        private bool _unsecureNetworkNotification = true;
        private SplitTunneling _splitTunneling;
        private LightwayCipher _lightwayCipher;
        private bool _automaticallyConnectWithTrustedNetworks;
        private string[] _trustedWifiNetworks;

        public virtual bool AutoDetectProxy
        {
            get { return _autoDetectProxy; }
            set { this.SetProperty(ref _autoDetectProxy, value); }
        }
        public virtual VpnProtocol Protocol
        {
            get { return _protocol; }
            set { this.SetProperty(ref _protocol, value); }
        }
        public virtual bool LaunchOnStartup
        {
            get { return _launchOnStartup; }
            set { this.SetProperty(ref _launchOnStartup, value); }
        }

        public bool StartUIMinimized
        {
            get { return _startUIMinimized; }
            set { this.SetProperty(ref _startUIMinimized, value); }
        }

        public virtual bool? DisableIpv6
        {
            get { return _disableIpv6; }
            set { this.SetProperty(ref _disableIpv6, value); }
        }
        public virtual bool Autoconnect
        {
            get { return _autoconnect; }
            set { this.SetProperty(ref _autoconnect, value); }
        }
        public virtual bool? ForceOptimizeNetwork
        {
            get { return _forceOptimizeNetwork; }
            set { this.SetProperty(ref _forceOptimizeNetwork, value); }
        }

        public virtual bool? EnableSoldavel
        {
            get { return _enableSoldavel; }
            set { this.SetProperty(ref _enableSoldavel, value); }
        }
        public virtual int? TrafficGuardLevel
        {
            get { return _trafficGuardLevel; }
            set { this.SetProperty(ref _trafficGuardLevel, value); }
        }

        /// <summary>
        /// Recomputes the OS check on every read, whereas WfpAvailable returns the value cached at
        /// construction.
        /// </summary>
        public virtual bool TrafficGuardAvailable { get { return IsWfpAvailable(); } }

        public virtual bool WfpAvailable => _isWfpAvailable;

        public static bool IsWfpAvailable()
        {
            // Reports unavailable only for version 6.1 with a blank service pack. Version 6.1 with
            // any non-blank service pack returns true, as do 6.2 and 10.0.
            OperatingSystem os = Environment.OSVersion;
            return (os.Version.Major != 6 || os.Version.Minor != 1 || !string.IsNullOrWhiteSpace(os.ServicePack));
        }

        /// <summary>
        /// Compares the whole Version and ignores the service pack. For example, 6.1.7601 and 6.2
        /// return true, while 6.1.7599 and 6.0 return false.
        /// </summary>
        public static bool IsWfpAvailableForVersion(Version osVersion) => osVersion > new Version(6, 1, 7600);

        public virtual bool? AllowLANThroughTrafficGuard
        {
            get { return _allowLANThroughTrafficGuard; }
            set { this.SetProperty(ref _allowLANThroughTrafficGuard, value); }
        }

        public virtual bool ConnectionStatusNotification
        {
            get { return _connectionStatusNotification; }
            set { this.SetProperty(ref _connectionStatusNotification, value); }
        }

        public virtual bool UnsecureNetworkNotification
        {
            get { return _unsecureNetworkNotification; }
            set { this.SetProperty(ref _unsecureNetworkNotification, value); }
        }

        [JsonIgnore]
        public bool IsDirty { get; set; }

        public override void NotifyOfPropertyChange(
            [CallerMemberName] string propertyName = null)
        {
            base.NotifyOfPropertyChange(propertyName);

            // Set after the base notification. Since IsDirty's own setter does not notify, this
            // cannot recurse.
            this.IsDirty = true;
        }

        public Preferences()
        {
            // The previous value is null here, so the SplitTunneling setter skips its notification
            // and this line does not mark the new object dirty.
            this.SplitTunneling = new SplitTunneling();
            _isWfpAvailable = IsWfpAvailable();
        }

        public static Preferences CloneFrom(Preferences other)
        {
            return other.CloneJson();
        }

        public SplitTunneling SplitTunneling
        {
            get { return _splitTunneling; }
            set
            {
                var previous = _splitTunneling;
                _splitTunneling = value;
                // Notifies only when both the old and new values are non-null and unequal by
                // SplitTunneling.Equals. Going from null to a value, from a value to null, or to
                // an equal replacement changes the field silently and leaves IsDirty unchanged.
                if (value != null && previous != null && !previous.Equals(value))
                    this.NotifyOfPropertyChange(nameof(SplitTunneling));
            }
        }

        public LightwayCipher LightwayCipher
        {
            get { return _lightwayCipher; }
            set { this.SetProperty(ref _lightwayCipher, value); }
        }

        /// <summary>
        /// A plain auto-property: assigning it raises no notification and does not set IsDirty.
        /// </summary>
        public IEnumerable<SplitTunnelingApplicationInfo> ManuallySelectedSplitTunnelingAppInfos { get; set; }

        public virtual bool AutomaticallyConnectWithTrustedNetworks
        {
            get { return _automaticallyConnectWithTrustedNetworks; }
            set { this.SetProperty(ref _automaticallyConnectWithTrustedNetworks, value); }
        }

        public bool AutomaticallyConnectWithUnsecureNetworks
        {
            get { return _automaticallyConnectWithUnsecureNetworks; }
            set { this.SetProperty(ref _automaticallyConnectWithUnsecureNetworks, value); }
        }

        public string[] TrustedWifiNetworks
        {
            get { return _trustedWifiNetworks; }
            // Only replacing the array goes through SetProperty; editing elements of the current
            // array in place bypasses this setter.
            set { this.SetProperty(ref _trustedWifiNetworks, value); }
        }
    }
}
