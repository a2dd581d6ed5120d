/*
 * Holds the engine's saved settings as EngineConverter.GetPreferences reads them with default JSON
 * options, so JSON keys must match these property names exactly. Nullable members stay null when a
 * key is missing, and GetParameters treats that as not set. EngineConverter reads only some of
 * these properties.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public class Preferences
    {
        public bool? AutoDetectProxy { get; set; }
        /// <summary>
        /// This property is not nullable, so a missing key leaves the enum's default value, which
        /// GetProtocol still maps.
        /// </summary>
        public VpnProtocol Protocol { get; set; }
        public bool? LaunchOnStartup { get; set; }
        public bool? StartUIMinimized { get; set; }
        public bool? DisableIpv6 { get; set; }
        public bool? Autoconnect { get; set; }
        public bool? ForceOptimizeNetwork { get; set; }
        public bool? EnableSoldavel { get; set; }
        public int? TrafficGuardLevel { get; set; }
        public bool? AllowLANThroughTrafficGuard { get; set; }
        public bool? ConnectionStatusNotification { get; set; }
        public SplitTunneling SplitTunneling { get; set; }
        public LightwayCipher LightwayCipher { get; set; }
        public IEnumerable<SplitTunnelingApplicationInfo> ManuallySelectedSplitTunnelingAppInfos { get; set; }
        public bool? AutomaticallyConnectWithTrustedNetworks { get; set; }
        public bool? AutomaticallyConnectWithUnsecureNetworks { get; set; }
        public string[] TrustedWifiNetworks { get; set; }
        public bool? EnableLogging { get; set; }
    }
}
