/*
 * Routes all IPv4 traffic through the current lowest-metric route's gateway, interface and metric
 * by adding four routes, and later deletes them. Added routes are kept in a list, so
 * ResetVpnGateway removes exactly those and has nothing to do before SetInternetAsDefaultGateway
 * has run.
 */
namespace BrabeZa.Common.Networking
{
    using System.Collections.Generic;

    public class GatewayService : IGatewayService
    {
        private readonly INetworkInteropService _networkInteropService;
        /// <summary>
        /// Every route added by SetInternetAsDefaultGateway, in order. A second call appends four
        /// more, and reset deletes all of them.
        /// </summary>
        private readonly List<RouteInformation> _addedRoutes = new List<RouteInformation>();

        public GatewayService(INetworkInteropService networkInteropService)
        {
            _networkInteropService = networkInteropService;
        }

        public bool SetInternetAsDefaultGateway()
        {
            var previousDefaultRoute = _networkInteropService.GetLowestMetricRoute();
            // With no route to copy gateway, interface and metric from, nothing is added.
            if (previousDefaultRoute == null)
                return false;

            var gatewayIPString = previousDefaultRoute.GatewayIp.ToString();
            var interfaceIndex = previousDefaultRoute.InterfaceIndex;
            var metric = previousDefaultRoute.Metric;

            var routesToAdd = new List<RouteInformation>
            {
                new RouteInformation("0.0.0.0", "192.0.0.0", gatewayIPString, interfaceIndex, metric),
                new RouteInformation("64.0.0.0", "192.0.0.0", gatewayIPString, interfaceIndex, metric),
                new RouteInformation("128.0.0.0", "192.0.0.0", gatewayIPString, interfaceIndex, metric),
                new RouteInformation("192.0.0.0", "192.0.0.0", gatewayIPString, interfaceIndex, metric),
            };

            routesToAdd.ForEach(x => _networkInteropService.AddRoute(x));
            _addedRoutes.AddRange(routesToAdd);

            return true;
        }

        public bool ResetVpnGateway()
        {
            _addedRoutes.ForEach(x => _networkInteropService.DeleteRoute(x));
            _addedRoutes.Clear();

            return true;
        }
    }
}
