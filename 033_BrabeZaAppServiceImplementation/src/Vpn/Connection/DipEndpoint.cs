/*
 * Immutable endpoint value whose host, IP, port, protocol, access token, dedicated-IP flag and
 * location name are set once in the constructor and then only read. The legacy members satisfy the
 * endpoint interface with fixed results: three of the strings are always empty, Description
 * depends on IsDip, and Credentials stays null.
 */
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public class DipEndpoint : IVpnEndpoint
    {
        public DipEndpoint(
            string host,
            string ip,
            ushort port,
            VpnProtocol vpnProtocol,
            string accessToken,
            bool isDip,
            string locationName
        )
        {
            Host = host;
            IP = ip;
            Port = port;
            Protocol = vpnProtocol;
            AccessToken = accessToken;
            IsDip = isDip;
            LocationName = locationName;
        }

        public string Host { get; }

        public string IP { get; }

        public ushort Port { get; }

        public VpnProtocol Protocol { get; }

        public string AccessToken { get; }

        public bool IsDip { get; }

        public string LocationName { get; }
        
        #region Legacy values

        [System.Obsolete("Legacy property of Shared Library Endpoint")]
        public string ObfsMethodName => string.Empty;

        [System.Obsolete("Legacy property of Shared Library Endpoint")]
        public string Config => string.Empty;

        [System.Obsolete("Legacy property of Shared Library Endpoint")]
        public string SharedSecret => string.Empty;

        /// <summary>
        /// Gives a label only when IsDip is true and an empty string otherwise.
        /// </summary>
        [System.Obsolete("Legacy property of Shared Library Endpoint")]
        public string Description => IsDip ? "Dedicated Ip Endpoint" : string.Empty;

        /// <summary>
        /// Never assigned in the constructor, so it always reads null.
        /// </summary>
        [System.Obsolete("Legacy property of Shared Library Endpoint")]
        public IVpnEndpointCredentials Credentials { get; }

        /// <summary>
        /// The option name is ignored and every lookup returns an empty string.
        /// </summary>
        [System.Obsolete("Legacy property of Shared Library Endpoint")]
        public string GetOption(string o) => string.Empty;

        #endregion
    }
}
