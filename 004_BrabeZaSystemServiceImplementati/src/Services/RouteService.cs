/*
 * Adapts gRPC route messages to the networking helper. The gateway comes back as text, or as an
 * empty string when the helper returns null.
 */
using BrabeZa.Common.Networking;
using BrabeZa.SystemService.Grpc;

namespace BrabeZa.SystemService.Implementation.Services
{
    public class RouteService : IRouteService
    {
        private readonly INetworkHelperService _networkHelperService;

        public RouteService(INetworkHelperService networkHelperService)
        {
            _networkHelperService = networkHelperService;
        }

        public string GetDefaultGatewayIP()
        {
            var ip = _networkHelperService.GetDefaultInterfaceGatewayIP();
            return ip == null ? "" : ip.ToString();
        }

        public bool AddRoute(RouteRequest request)
        {
            // Passes the route's IP, the subnet and the gateway straight through and returns the
            // helper's bool; request.Route must be set.
            return _networkHelperService.AddRoute(request.Route.Ip, request.Route.Subnet, request.Gateway);
        }

        public bool DeleteRoute(RouteRequest request)
        {
            return _networkHelperService.DeleteRoute(request.Route.Ip, request.Route.Subnet, request.Gateway);
        }
    }
}
