/*
 * Wraps an endpoint together with whether pkf is in use and a tunnel count. Every IVpnEndpoint
 * member, including GetOption, forwards to the wrapped endpoint, so the wrapper can stand in
 * wherever that endpoint is expected.
 */
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Connection;

public class VpnEndpointWrapper : IVpnEndpoint
{
    /// <summary>
    /// Values are stored as given; forwarded properties read the wrapped endpoint on each access
    /// rather than copying its values.
    /// </summary>
    public VpnEndpointWrapper(IVpnEndpoint endpoint, bool isUsingPkf, int numberOfTunnels)
    {
        Endpoint = endpoint;
        IsUsingPkf = isUsingPkf;
        NumberOfTunnels = numberOfTunnels;
    }

    public IVpnEndpoint Endpoint { get; }
    public bool IsUsingPkf { get; }
    public int NumberOfTunnels { get; }
    public string LocationName => Endpoint.LocationName;
    public string Host => Endpoint.Host;
    public string IP => Endpoint.IP;
    public ushort Port => Endpoint.Port;
    public string ObfsMethodName => Endpoint.ObfsMethodName;
    public string Config => Endpoint.Config;
    public string SharedSecret => Endpoint.SharedSecret;
    public string Description => Endpoint.Description;
    public IVpnEndpointCredentials Credentials => Endpoint.Credentials;
    public VpnProtocol Protocol => Endpoint.Protocol;

    public string GetOption(string o)
    {
        return Endpoint.GetOption(o);
    }
}
