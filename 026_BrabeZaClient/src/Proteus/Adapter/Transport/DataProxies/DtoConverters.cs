/*
 * Extension methods that translate cipher, protocol and split tunnel enums between the gRPC
 * service types and the engine types. Unmapped values are handled differently by direction. Both
 * cipher conversions, and converting a service Protocol to the engine, throw
 * ArgumentOutOfRangeException. The engine-to-service protocol conversion and both split tunnel
 * conversions fall back to a default instead. Round trips are not always identity:
 * LightwayCipher.none goes out as Auto and comes back as auto.
 */
using System;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public static class DtoConverters
    {
        /// <summary>
        /// Maps a service cipher to the engine cipher; for example, Aes256Gcm becomes aes. No
        /// service value maps to LightwayCipher.none.
        /// </summary>
        public static LightwayCipher ToClassicObject(this LightwayCipherParameter cipher)
        {
            switch (cipher)
            {
                case LightwayCipherParameter.Auto:
                    return LightwayCipher.auto;
                case LightwayCipherParameter.Aes256Gcm:
                    return LightwayCipher.aes;
                case LightwayCipherParameter.ChaCha20Poly1305:
                    return LightwayCipher.chacha20;
                default:
                    throw new ArgumentOutOfRangeException("cipher", cipher, "Invalid cipher");
            }
        }

        /// <summary>
        /// Both none and auto become Auto, so the two engine values can't be told apart once
        /// converted.
        /// </summary>
        public static LightwayCipherParameter ToGrpcObject(this LightwayCipher cipher)
        {
            switch (cipher)
            {
                case LightwayCipher.none:
                    return LightwayCipherParameter.Auto;
                case LightwayCipher.auto:
                    return LightwayCipherParameter.Auto;
                case LightwayCipher.aes:
                    return LightwayCipherParameter.Aes256Gcm;
                case LightwayCipher.chacha20:
                    return LightwayCipherParameter.ChaCha20Poly1305;
                default:
                    throw new ArgumentOutOfRangeException("cipher", cipher, "Invalid cipher");
            }
        }

        /// <summary>
        /// Throws for any service value outside the eight listed cases.
        /// </summary>
        public static VpnProtocol ToClassicObject(this Protocol protocol)
        {
            switch (protocol)
            {
                case Protocol.Auto:
                    return VpnProtocol.Automatic;
                case Protocol.LightwayUdp:
                    return VpnProtocol.LightwayUdp;
                case Protocol.LightwayTcp:
                    return VpnProtocol.LightwayTcp;
                case Protocol.Udp:
                    return VpnProtocol.Udp;
                case Protocol.Tcp:
                    return VpnProtocol.Tcp;
                case Protocol.Ikev2:
                    return VpnProtocol.Ikev2;
                case Protocol.L2Tp:
                    return VpnProtocol.L2Tp;
                case Protocol.Wireguard:
                    return VpnProtocol.WireGuard;
                default:
                    throw new ArgumentOutOfRangeException("protocol", protocol, null);
            }
        }

        /// <summary>
        /// Unlisted engine values become Protocol.Auto instead of throwing. For example, WireGuard
        /// goes out as Wireguard and comes back as WireGuard, but an unlisted value comes back as
        /// Automatic.
        /// </summary>
        public static Protocol ToGrpcObject(this VpnProtocol protocol)
        {
            switch (protocol)
            {
                case VpnProtocol.Automatic:
                    return Protocol.Auto;
                case VpnProtocol.LightwayUdp:
                    return Protocol.LightwayUdp;
                case VpnProtocol.LightwayTcp:
                    return Protocol.LightwayTcp;
                case VpnProtocol.Udp:
                    return Protocol.Udp;
                case VpnProtocol.Tcp:
                    return Protocol.Tcp;
                case VpnProtocol.Ikev2:
                    return Protocol.Ikev2;
                case VpnProtocol.L2Tp:
                    return Protocol.L2Tp;
                case VpnProtocol.WireGuard:
                    return Protocol.Wireguard;
                default:
                    return Protocol.Auto;
            }
        }

        /// <summary>
        /// The engine value none maps to NoException, not to the disabled mode, and anything
        /// unlisted falls back to SplitTunnelDisabled.
        /// </summary>
        public static SplitTunnelMode ToGrpcObject(this SplitTunnelingSettings mode)
        {
            switch (mode)
            {
                case SplitTunnelingSettings.disabled:
                    return SplitTunnelMode.SplitTunnelDisabled;
                case SplitTunnelingSettings.internet:
                    return SplitTunnelMode.InternetOnly;
                case SplitTunnelingSettings.vpn:
                    return SplitTunnelMode.VpnOnly;
                case SplitTunnelingSettings.none:
                    return SplitTunnelMode.NoException;
                default:
                    return SplitTunnelMode.SplitTunnelDisabled;
            }
        }

        /// <summary>
        /// Reverses the conversion above for the four listed modes; unlisted service values become
        /// disabled.
        /// </summary>
        public static SplitTunnelingSettings ToClassicObject(this SplitTunnelMode mode)
        {
            switch (mode)
            {
                case SplitTunnelMode.SplitTunnelDisabled:
                    return SplitTunnelingSettings.disabled;
                case SplitTunnelMode.InternetOnly:
                    return SplitTunnelingSettings.internet;
                case SplitTunnelMode.VpnOnly:
                    return SplitTunnelingSettings.vpn;
                case SplitTunnelMode.NoException:
                    return SplitTunnelingSettings.none;
                default:
                    return SplitTunnelingSettings.disabled;
            }
        }
    }
}
