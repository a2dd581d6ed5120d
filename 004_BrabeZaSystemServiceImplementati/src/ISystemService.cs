/*
 * Declares the server-side operations of a gRPC system service, each taking a generated request
 * message and the call's ServerCallContext. Unary calls return a Task of one reply. Streaming
 * calls return a plain Task and write their replies through an IServerStreamWriter, and the call
 * stays open until that Task completes. The operations cover ping, internet reachability, network
 * change, packet filters, and the default gateway and routes. Calls that need no input take the
 * protobuf well-known Empty message.
 */
using BrabeZa.SystemService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using System.Threading.Tasks;

namespace BrabeZa.SystemService.Implementation
{
    public interface ISystemService
    {
        Task<SystemPingReply> Ping(
            SystemPingRequest request,
            ServerCallContext context);

        /// <summary>
        /// Streaming form of Ping: it takes the same request type but writes any number of replies
        /// to responseStream instead of returning one.
        /// </summary>
        Task Pings(
            SystemPingRequest request,
            IServerStreamWriter<SystemPingReply> responseStream,
            ServerCallContext context);

        Task<GetInternetReachabilityReply> GetInternetReachability(
            GetInternetReachabilityRequest request,
            ServerCallContext context);

        /// <summary>
        /// Uses the same request type as GetInternetReachability, so one message can ask for either
        /// a single reading or a stream of readings.
        /// </summary>
        Task GetInternetReachabilityUpdateStream(
            GetInternetReachabilityRequest request,
            IServerStreamWriter<GetInternetReachabilityReply> responseStream,
            ServerCallContext context);

        Task<GetNetworkChangeUpdateReply> GetCurrentNetwork(
            GetNetworkChangeUpdateRequest request,
            ServerCallContext context);

        /// <summary>
        /// Streaming form of GetCurrentNetwork, again sharing its request message with the unary
        /// call.
        /// </summary>
        Task GetNetworkChangeUpdateStream(
            GetNetworkChangeUpdateRequest request,
            IServerStreamWriter<GetNetworkChangeUpdateReply> responseStream,
            ServerCallContext context);

        Task<NewFilterResult> ClearAndBlockAll(
                Empty request,
                ServerCallContext context);

        Task<NewFilterResult> AllowTunnel(
            AllowTunnelRequest request,
            ServerCallContext context);

        Task<AllowVpnDnsResponse> AllowVpnDns(
            AllowVpnDnsRequest request,
            ServerCallContext context);

        Task<NewFilterResult> BlockDns(
                Empty request,
                ServerCallContext context);

        Task<NewFilterResult> AllowDnsOnInterface(
            AllowDnsOnInterfaceRequest request,
            ServerCallContext context);

        Task<NewFilterResult> AllowSpecificIp(
            AllowSpecificIpRequest request,
            ServerCallContext context);

        Task<NewFilterResult> AllowSpecificProtocol(
            AllowSpecificProtocolRequest request,
            ServerCallContext context);

        Task<NewFilterResult> AllowSpecificSource(
            AllowSpecificSourceRequest request,
            ServerCallContext context);

        Task<NewFilterResult> AllowSubnet(
            AllowSubnetRequest request,
            ServerCallContext context);

        /// <summary>
        /// The three removal calls return FilterActionResult, while the calls that add a filter
        /// return NewFilterResult.
        /// </summary>
        Task<FilterActionResult> RemoveFilter(
            RemoveFilterRequest request,
            ServerCallContext context);

        Task<FilterActionResult> RemoveFilters(
            RemoveFiltersRequest request,
            ServerCallContext context);

        Task<FilterActionResult> RemoveAllFilters(
            Empty request,
            ServerCallContext context);

        Task<GatewayResult> GetDefaultGatewayIP(
            Empty request,
            ServerCallContext context);

        Task<RouteResult> AddRoute(
            RouteRequest request,
            ServerCallContext context);

        Task<RouteResult> DeleteRoute(
            RouteRequest request,
            ServerCallContext context);
    }
}
