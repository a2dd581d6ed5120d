/*
 * Extracts an IP address string from a VPN endpoint.
 */
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnEndpointReader
    {
        string GetEndpointIpAddress(IVpnEndpoint vpnEndpoint);
    }
}
