using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using uniffi.dalnelor_shared_types;
using Xc;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    public static class KapeSdkExtensions
    {
        /// <summary>
        /// Returns the IPv4 text for a V4 address or the IPv6 text for a V6 address. A null value,
        /// or any other variant, gives an empty string.
        /// </summary>
        public static string Value(this IpAddress ipAddress)
        {
            return ipAddress is IpAddress.V4 ipV4
                ? ipV4.ipV4
                : (ipAddress as IpAddress.V6)?.ipV6 ?? string.Empty;
        }

        /// <summary>
        /// Lightway and OpenVPN use their UDP protocol only when the transport is Udp, and any
        /// other transport maps to the TCP variant. WireGuard maps directly, and anything else,
        /// null included, becomes Unknown.
        /// </summary>
        public static VpnProtocol ToXcProtocol(this EndpointConfiguration endpointConfiguration)
        {
            if (endpointConfiguration is EndpointConfiguration.Lightway lightway)
            {
                return lightway.transport == ProtocolTransport.Udp
                    ? VpnProtocol.Wg10Lightway
                    : VpnProtocol.Wg10Lightway_Tcp;
            }
            if (endpointConfiguration is EndpointConfiguration.OpenVpn openVpn)
            {
                return openVpn.transport == ProtocolTransport.Udp
                    ? VpnProtocol.OpenVpnUdp
                    : VpnProtocol.OpenVpnTcp;
            }
            if (endpointConfiguration is EndpointConfiguration.WireGuard)
            {
                return VpnProtocol.WireGuard;
            }
            return VpnProtocol.Unknown;
        }

        /// <summary>
        /// Fm1 becomes "m1" and Fm2 becomes "m2". Every other value yields null.
        /// </summary>
        public static string? ToObfuscationString(this LightwayObfuscation lightwayObfuscation)
        {
            return lightwayObfuscation switch
            {
                LightwayObfuscation.Fm1 => "m1",
                LightwayObfuscation.Fm2 => "m2",
                _ => null,
            };
        }
    }
}
