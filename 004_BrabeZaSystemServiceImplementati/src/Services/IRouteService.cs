/*
 * Contract for reading the default gateway address and for adding or deleting routes.
 */
using BrabeZa.SystemService.Grpc;

namespace BrabeZa.SystemService.Implementation.Services
{
    public interface IRouteService
    {
        string GetDefaultGatewayIP();
        bool AddRoute(RouteRequest request);
        bool DeleteRoute(RouteRequest request);
    }
}
