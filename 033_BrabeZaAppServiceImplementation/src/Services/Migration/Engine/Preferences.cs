/*
 * Holds the engine preferences as parsed by EngineConverter.GetPreferences and read by
 * GetParameters. The nullable properties stay null when their JSON key is absent, which makes
 * GetParameters leave that setting out.
 */
using System.Collections.Generic;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public class Preferences
    {
        public bool? AutoDetectProxy { get; set; }
        /// <summary>
        /// Protocol and LightwayCipher are not nullable, so a missing key leaves the enum default
        /// and a protocol and cipher parameter are still produced.
        /// </summary>
        public VpnProtocol Protocol { get; set; }
        public bool? LaunchOnStartup { get; set; }
        public bool? StartUIMinimized { get; set; }
        public bool? DisableIpv6 { get; set; }
        public bool? Autoconnect { get; set; }
        public bool? ForceOptimizeNetwork { get; set; }
        public bool? EnableSoldavel { get; set; }
        /// <summary>
        /// Only its sign matters to the converter: a value above zero turns the network lock on.
        /// </summary>
        public int? TrafficGuardLevel { get; set; }
        public bool? AllowLANThroughTrafficGuard { get; set; }
        public bool? ConnectionStatusNotification { get; set; }
        public SplitTunneling SplitTunneling { get; set; } = null;
        public LightwayCipher LightwayCipher { get; set; }
        public IEnumerable<SplitTunnelingApplicationInfo> ManuallySelectedSplitTunnelingAppInfos { get; set; }
        public bool? AutomaticallyConnectWithTrustedNetworks { get; set; }
        public bool? AutomaticallyConnectWithUnsecureNetworks { get; set; }
        public string[] TrustedWifiNetworks { get; set; }
        public bool? EnableLogging { get; set; }
        public bool? ClientAutoUpdateEnabled { get; set; }
        public bool? EnableLightwayTurbo { get; set; }
        public int? PkfTunnels { get; set; }
        public bool? EnableSendDiagnosticErrors { get; set; }
    }
}
