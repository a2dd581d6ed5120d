/*
 * Contract for the gRPC VPN endpoints: one-shot connect and disconnect, diagnostics and connection
 * state, each as a single reply or as a server stream written to the given writer, plus a stream
 * of ping replies. Each method takes the request message and the gRPC call context.
 */
using Grpc.Core;
using BrabeZa.VpnService.Grpc;
using System.Threading.Tasks;

namespace BrabeZa.VpnService.Implementation
{
    public interface IVpnService
    {
        Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context);

        Task<DisconnectReply> Disconnect(DisconnectRequest request, ServerCallContext context);

        Task<DiagnosticsReply> GetDiagnostics(DiagnosticsRequest request, ServerCallContext context);

        Task GetDiagnosticsStream(DiagnosticsRequest request, IServerStreamWriter<DiagnosticsReply> responseStream,
        ServerCallContext context);

        Task<ConnectionStateReply> GetConnectionState(ConnectionStateRequest request, ServerCallContext context);

        Task GetConnectionStateStream(ConnectionStateRequest request, IServerStreamWriter<ConnectionStateReply> responseStream,
            ServerCallContext context);

        Task Pings(VpnPingRequest request, IServerStreamWriter<VpnPingReply> responseStream, ServerCallContext context);
    }
}
