using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Networking;
using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    public class ProtocolAdapterMapping
    {
        public static AdapterType ProtocolToAdapterType(VpnProtocol protocol)
        {
            // Openvpn and Lightway run over the tunnel adapter type, and every other protocol maps
            // to the internet adapter.
            return protocol.IsOneOf(VpnProtocol.OpenVpnUdp, VpnProtocol.OpenVpnTcp, VpnProtocol.HeliumUdp, VpnProtocol.HeliumTcp) ? AdapterType.TUN : AdapterType.Internet;
        }
    }
}
