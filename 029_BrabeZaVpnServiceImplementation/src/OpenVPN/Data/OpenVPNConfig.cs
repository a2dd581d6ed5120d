/*
 * Carries what OpenVPNConnector needs to start one connection: config text, credentials, location,
 * server address, transport choice and ObfsMethodName.
 */
namespace BrabeZa.VpnService.Implementation.OpenVPN.Data;

public class OpenVPNConfig
{
    public string ConfigString { get; set; }
    public string EndpointUsername { get; set; }
    public string EndpointPassword { get; set; }
    public string LocationName { get; set; }
    public string ServerIP { get; set; }

    public bool IsTCPProtocol { get; set; }

    public string ObfsMethodName { get; set; }
}
