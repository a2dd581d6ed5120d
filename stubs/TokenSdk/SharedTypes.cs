// Stand-in for the client SDK's C# bindings: uniffi.dalnelor_shared_types and
// uniffi.dalnelor_speedtest_types, the types the SDK's crates share.
using System.Collections.Generic;

namespace uniffi.dalnelor_shared_types
{
    public enum ProtocolTransport { Udp, Tcp }

    public enum LightwayObfuscation { None, Fm1, Fm2 }

    public enum WireguardObfuscation { None, Obfuscated }

    public record IpAddress
    {
        public record V4(string ipV4) : IpAddress;
        public record V6(string ipV6) : IpAddress;
    }

    /// <summary>How to reach a VPN server, per protocol.</summary>
    public record EndpointConfiguration
    {
        public record Lightway(IpAddress ip, ushort port, ProtocolTransport transport, LightwayObfuscation obfuscation) : EndpointConfiguration;
        public record OpenVpn(IpAddress ip, ushort port, ProtocolTransport transport) : EndpointConfiguration;
        public record WireGuard(IpAddress ip, ushort port, IpAddress authIp, uint authPort, string certDn, WireguardObfuscation obfuscation) : EndpointConfiguration;
    }

    public static class NorvalinSdkExtensions
    {
        /// <summary>The address as text.</summary>
        public static string Value(IpAddress ipAddress) => ipAddress switch
        {
            IpAddress.V4 v4 => v4.ipV4,
            IpAddress.V6 v6 => v6.ipV6,
            _ => string.Empty,
        };
    }
}

namespace uniffi.dalnelor_speedtest_types
{
    public enum PreferredProtocol { Lightway, OpenVpn, WireGuard }

    public enum RatingCategory { Unknown, Poor, Fair, Good, Excellent }
}
