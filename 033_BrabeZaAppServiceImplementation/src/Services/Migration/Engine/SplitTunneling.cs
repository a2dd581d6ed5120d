/*
 * Split tunnelling section of the engine preferences: a mode, the apps kept off the VPN (no_vpn)
 * and the apps sent through it (use_vpn).
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public class SplitTunneling
    {
        [JsonPropertyName("mode")]
        public SplitTunnelingSettings Mode { get; set; }
        
        [JsonPropertyName("no_vpn")]
        public List<SplitTunnelingApplicationInfo> BlacklistedApps { get; set; }
        
        [JsonPropertyName("use_vpn")]
        public List<SplitTunnelingApplicationInfo> WhitelistedApps { get; set; }
    }
}
