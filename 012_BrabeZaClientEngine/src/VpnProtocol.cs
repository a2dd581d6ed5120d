/*
 * Numbers each VPN protocol explicitly from 0 to 9. Description attributes give the text form for
 * Automatic and for the Lightway and WireGuard members.
 */
using System.ComponentModel;

namespace BrabeZa.Client.Engine
{
    /// <summary>
    /// Supported protocols.
    /// </summary>
    public enum VpnProtocol
    {
        [Description("Auto")]
        Automatic = 0,
        Udp = 1,
        Tcp = 2,
        L2Tp = 3,
        Pptp = 4,
        Sstp = 5,
        Ikev2 = 6,
        /// <summary>
        /// Lightway's two transports are separate members, 7 and 8.
        /// </summary>
        [Description("lightway_udp")]
        LightwayUdp = 7,
        [Description("lightway_tcp")]
        LightwayTcp = 8,
        [Description("wireguard")]
        WireGuard = 9
    }
}
