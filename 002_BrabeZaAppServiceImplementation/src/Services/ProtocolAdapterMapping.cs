using BrabeZa.Common.Extensions;
using BrabeZa.Common.Networking;
using Xc;

namespace BrabeZa.AppService.Implementation.Services
{
    public class ProtocolAdapterMapping
    {
        public static AdapterType ProtocolToAdapterType(VpnProtocol protocol)
        {
            // Openvpn and Lightway run over the tunnel adapter type, and every other protocol maps
            // to Ethernet.
            return protocol.IsOneOf(VpnProtocol.Openvpn, VpnProtocol.Lightway) ? AdapterType.Tunnel : AdapterType.Ethernet;
        }
    }
}
