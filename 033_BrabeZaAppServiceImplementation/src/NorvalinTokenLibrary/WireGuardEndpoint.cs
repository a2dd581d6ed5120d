/*
 * Adapts one SDK WireGuard endpoint and its setup token metadata into an IVpnEndpoint. Addressing
 * comes from the endpoint and key material from the metadata's wireguardAuth, and both are
 * gathered into a WireGuardSettings. ObfsMethodName, SharedSecret, Description and GetOption
 * always return empty strings, and Protocol is fixed to WireGuard.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.VpnService.Grpc;
using Xc;
using EndpointConfiguration = uniffi.dalnelor_shared_types.EndpointConfiguration;
using TokenMetaData = uniffi.kp_token_lib.TokenMetaData;
using NorvalinSdkExtensions = uniffi.dalnelor_shared_types.NorvalinSdkExtensions;
using WireGuardSettings = BrabeZa.VpnService.Grpc.WireGuardSettings;
using VpnProtocol = Xc.VpnProtocol;

namespace BrabeZa.AppService.Implementation.NorvalinTokenLibrary
{
    public class WireGuardEndpoint : IVpnEndpoint
    {
        public WireGuardEndpoint(EndpointConfiguration.WireGuard wireGuardEndpoint,
                                    TokenMetaData wireGuardMetadata, string locationName)
        {
            // IP and Host are both taken from the endpoint's ip value.
            IP = NorvalinSdkExtensions.Value(wireGuardEndpoint.ip);
            Host = NorvalinSdkExtensions.Value(wireGuardEndpoint.ip);
            Port = wireGuardEndpoint.port;
            LocationName = locationName ?? string.Empty;

            // A null metadata or wireguardAuth throws here; VpnInstanceCache catches that per
            // endpoint and skips the endpoint.
            var wireguardAuth = wireGuardMetadata.wireguardAuth;

            // The auth address, port and certDn come from the endpoint, while the keys, pre-shared
            // key and internal IP come from the token. AuthPort is cast to int for the settings
            // type.
            WireGuardSettings = new WireGuardSettings
            {
                AuthIp = NorvalinSdkExtensions.Value(wireGuardEndpoint.authIp),
                AuthPort = (int)wireGuardEndpoint.authPort,
                CertDn = wireGuardEndpoint.certDn,
                ClientPrivateKey = wireguardAuth.clientPrivateKey,
                ClientPublicKey = wireguardAuth.clientPublicKey,
                InternalIp = wireguardAuth.internalIp,
                Psk = wireguardAuth.psk,
                ServerPublicKey = wireguardAuth.serverPublicKey
            };
        }

        public string LocationName { get; }
        public string Host { get; }
        public string IP { get; }
        public ushort Port { get; }
        public VpnProtocol Protocol => VpnProtocol.WireGuard;
        public string ObfsMethodName => string.Empty;
        public string Config { get; }
        public string SharedSecret => string.Empty;
        public string Description => string.Empty;
        public IVpnEndpointCredentials Credentials { get; }
        public WireGuardSettings WireGuardSettings { get; }

        public string GetOption(string o)
        {
            return string.Empty;
        }
    }
}
