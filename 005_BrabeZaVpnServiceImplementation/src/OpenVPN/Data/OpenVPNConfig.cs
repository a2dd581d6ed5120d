/*
 * Input for one OpenVPN connection; the connector saves ConfigString and the credentials to files,
 * and IsTCPProtocol also selects tcp or udp in log headers.
 */
namespace BrabeZa.VpnService.Implementation.OpenVPN.Data
{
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
}
