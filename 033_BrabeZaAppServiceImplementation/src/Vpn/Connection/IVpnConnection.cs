/*
 * Declares one VPN connection: connect with a reason and optional cancellation, disconnect with a
 * reason and detail text, and a nullable connected protocol.
 */
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public interface IVpnConnection
    {
        VpnProtocol? ConnectedProtocol { get; }

        Task<VpnConnectionResult> ConnectAsync(ConnectReason connectReason, CancellationToken cancellationToken = default);

        DisconnectReply Disconnect(DisconnectReason reason, string reasonDetails = "");
    }
}
