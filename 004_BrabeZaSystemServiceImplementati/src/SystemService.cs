/*
 * Exposes gRPC endpoints that pass requests to injected services for internet reachability,
 * network identity, packet filters and routes, and turn what those services return into reply
 * messages. Unary filter calls go through CallFilterMethod or CallFilterActionMethod. These run a
 * delegate, copy its ApiResult into NewFilterResult or FilterActionResult, log nonzero error codes
 * and map any exception to error code -1. Route calls go through CallRouteMethod, which reports an
 * exception as an error message instead. The two update streams each subscribe a handler to a
 * service event that fills a private queue, queue the current state first, write every queued item
 * in order until the call ends, and unsubscribe in finally. The constructor starts the
 * reachability service, so its state and events are live before any request arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BrabeZa.Common.Networking;
using BrabeZa.SystemService.Grpc;
using BrabeZa.SystemService.Implementation.Credential;
using BrabeZa.SystemService.Implementation.Services;
using Grpc.Core;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Extensions.Logging;
using System.Linq;

namespace BrabeZa.SystemService.Implementation
{
    public partial class SystemService : Grpc.SystemService.SystemServiceBase, ISystemService
    {
        private readonly ILogger<SystemService> _logger;
        private readonly IInternetReachabilityService _internetReachabilityService;
        private readonly INetworkChangeService _networkChangeService;
        private readonly IFilterManager _filterManager;
        private readonly IRouteService _routeService;

        public SystemService(
            ILogger<SystemService> logger,
            IInternetReachabilityService internetReachabilityService,
            INetworkChangeService networkChangeService,
            IFilterManager filterManager,
            IRouteService routeService,
            IPkfDriverManager pkfDriverManager,
            IDnsFilterProvider dnsFilterProvider,
            INetworkHelperService networkHelperService,
            ILegacyCredential legacyCredential,
            IAutoUpdateService autoUpdateService)
        {
            // Only the logger is checked for null; the other dependencies are stored as given.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _internetReachabilityService = internetReachabilityService;
            _networkChangeService = networkChangeService;
            _filterManager = filterManager;
            _routeService = routeService;
            _pkfDriverManager = pkfDriverManager;
            _dnsFilterProvider = dnsFilterProvider;
            _networkHelperService = networkHelperService;
            _legacyCredential = legacyCredential;
            _autoUpdateService = autoUpdateService;
            // An exception thrown by Start propagates out of the constructor, so the service is
            // not created.
            _internetReachabilityService.Start();
        }

        public override Task<SystemPingReply> Ping(SystemPingRequest request, ServerCallContext context)
        {
            _logger.LogInformation("Ping request with message : " + request.Message);
            return Task.FromResult(new SystemPingReply { Message = "Hello from the SystemService" });
        }

        /// <summary>
        /// The loop has no exit condition and ends only when WriteAsync or the delay throws, at
        /// which point finally logs the removal.
        /// </summary>
        public override async Task Pings(SystemPingRequest request, IServerStreamWriter<SystemPingReply> responseStream, ServerCallContext context)
        {
            _logger.LogInformation("Ping stream request with message : " + request.Message);
            try
            {
                while (true)
                {
                    await responseStream.WriteAsync(new SystemPingReply
                    {
                        Message = "Scheduled ping from SystemService"
                    });

                    // The delay does not take context.CancellationToken, so it always runs its
                    // full 5000 ms between writes.
                    await Task.Delay(5000);
                }
            }
            finally
            {
                _logger.LogWarning("Pings: Removing subscriber");
            }
        }

        public override async Task<GetInternetReachabilityReply> GetInternetReachability(GetInternetReachabilityRequest request, ServerCallContext context)
        {
            _logger.LogInformation("Received GetInternetReachabilityRequest");
            var state = await _internetReachabilityService.GetStateAsync();
            _logger.LogInformation($"Internet reachability : {state}");
            return new GetInternetReachabilityReply { State = state };
        }

        public override async Task GetInternetReachabilityUpdateStream(
            GetInternetReachabilityRequest request,
            IServerStreamWriter<GetInternetReachabilityReply> responseStream,
            ServerCallContext context)
        {
            _logger.LogInformation("GetInternetReachabilityUpdateStream: New subscriber");

            // Each subscriber gets its own queue, so events raised on any thread are buffered and
            // written by one consumer, one write at a time and in arrival order.
            var bq = new BlockingCollection<InternetConnectivityState>();
            Action<InternetConnectivityState> handler = x => bq.Add(x);
            // The handler is attached before the current state is read, so a change that happens
            // in between is queued rather than lost.
            _internetReachabilityService.StateChanged += handler;

            try
            {
                // Result blocks the calling thread until the state is known and wraps a failure in
                // AggregateException; finally still detaches the handler.
                bq.Add(_internetReachabilityService.GetStateAsync().Result);

                // GetConsumingEnumerable blocks its thread while the queue is empty, so the loop
                // runs on a pool thread. Nothing ever calls CompleteAdding, so the loop only ends
                // when a write throws or the call is cancelled.
                await Task.Run(async () =>
                {
                    // Cancelling the call makes GetConsumingEnumerable throw
                    // OperationCanceledException, which leaves the method through finally.
                    foreach (var item in bq.GetConsumingEnumerable(context.CancellationToken))
                    {
                        _logger.LogInformation($"Connectivity state changed to {item}");
                        await responseStream.WriteAsync(new GetInternetReachabilityReply { State = item });
                    }
                });
            }
            finally
            {
                // Detaching stops the service from adding items to a queue that nothing drains any
                // more.
                _internetReachabilityService.StateChanged -= handler;
                _logger.LogInformation("GetInternetReachabilityUpdateStream: Subscriber removed");
            }
        }

        public override Task<GetNetworkChangeUpdateReply> GetCurrentNetwork(GetNetworkChangeUpdateRequest request, ServerCallContext context)
        {
            _logger.LogInformation("Received GetNetworkIdRequest");
            // This returns the current network synchronously, and the reply is built from the
            // value read here.
            var currentNetworkInfo = _networkChangeService.CurrentNetworkInfo();
            _logger.LogInformation("Network ID : " + currentNetworkInfo.NetworkId);
            return Task.FromResult(new GetNetworkChangeUpdateReply { NetworkInfo = currentNetworkInfo });
        }

        public override async Task GetNetworkChangeUpdateStream(
            GetNetworkChangeUpdateRequest request,
            IServerStreamWriter<GetNetworkChangeUpdateReply> responseStream,
            ServerCallContext context)
        {
            _logger.LogInformation("GetNetworkChangeUpdateStream: New subscriber");

            // This uses the same per-subscriber queue pattern as the reachability stream. It
            // subscribes first, then queues the current network, then drains on a pool thread
            // until a write fails or the call is cancelled.
            var bq = new BlockingCollection<NetworkInfo>();
            Action<NetworkInfo> handler = networkInfo => bq.Add(networkInfo);
            _networkChangeService.NetworkChanged += handler;
            try
            {
                // Queued after subscribing, so the first message a subscriber receives is the
                // network that is current at subscription time.
                bq.Add(_networkChangeService.CurrentNetworkInfo());
                await Task.Run(async () =>
                {
                    foreach (var networkInfo in bq.GetConsumingEnumerable(context.CancellationToken))
                    {
                        _logger.LogInformation($"Network ID state changed to {networkInfo.NetworkId}");
                        await responseStream.WriteAsync(new GetNetworkChangeUpdateReply { NetworkInfo = networkInfo });
                    }
                });
            }
            finally
            {
                _networkChangeService.NetworkChanged -= handler;
                _logger.LogInformation("GetNetworkChangeUpdateStream: Subscriber removed");
            }
        }

        /// <summary>
        /// The removal result is discarded, so BlockAll runs even if removal failed, and the reply
        /// carries only BlockAll's handle and error.
        /// </summary>
        public override Task<NewFilterResult> ClearAndBlockAll(Empty request, ServerCallContext context)
        {
            CallFilterActionMethod(_filterManager.RemoveAllFilters);
            return Task.FromResult(CallFilterMethod(() => _filterManager.BlockAll()));
        }

        public override Task<NewFilterResult> AllowTunnel(AllowTunnelRequest request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() => _filterManager.AllowTunnel(request.AdapterId)));
        }

        public override Task<AllowVpnDnsResponse> AllowVpnDns(AllowVpnDnsRequest request, ServerCallContext context)
        {
            // Server1 is always passed on, even when empty, while Server2 is only used when
            // nonempty. For example, Server2 "" gives DnsFilter2 = -1. Only the handles are
            // returned, not the error codes.
            var result1 = CallFilterMethod(() => _filterManager.AllowDnsServer(request.Server1));
            NewFilterResult result2 = null;
            if (!string.IsNullOrEmpty(request.Server2))
            {
                result2 = CallFilterMethod(() => _filterManager.AllowDnsServer(request.Server2));
            }

            var response = new AllowVpnDnsResponse
            {
                DnsFilter1 = result1.FilterHandle,
                DnsFilter2 = result2?.FilterHandle ?? -1,
            };
            return Task.FromResult(response);
        }

        public override Task<NewFilterResult> AllowDnsOnInterface(AllowDnsOnInterfaceRequest request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() => _filterManager.AllowDnsOnInterface(request.AdapterId)));
        }

        public override Task<NewFilterResult> BlockDns(Empty request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() => _filterManager.BlockDns()));
        }

        public override Task<NewFilterResult> AllowSpecificIp(AllowSpecificIpRequest request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() => _filterManager.AllowSpecificIP(request.Ip)));
        }

        public override Task<NewFilterResult> AllowSpecificProtocol(AllowSpecificProtocolRequest request, ServerCallContext context)
        {
            // Parsing runs inside the lambda, so a bad value is caught by CallFilterMethod and
            // becomes ErrorCode -1. The request's protocol value must have the same name as a
            // ProtocolType member, such as Tcp, or Enum.Parse throws ArgumentException.
            // IPAddress.Parse throws FormatException on a malformed address, and IPEndPoint throws
            // for a port above 65535.
            return Task.FromResult(CallFilterMethod(() => _filterManager.AllowSpecificProtocol(
                (ProtocolType)System.Enum.Parse(typeof(ProtocolType), request.Protocol.ToString()),
                new IPEndPoint(IPAddress.Parse(request.SourceIp), (int)request.SourcePort),
                new IPEndPoint(IPAddress.Parse(request.DestIp), (int)request.DestPort))));
        }

        public override Task<NewFilterResult> AllowSpecificSource(AllowSpecificSourceRequest request, ServerCallContext context)
        {
            // Same parsing rules as AllowSpecificProtocol: a malformed address or an out-of-range
            // port is caught and reported as ErrorCode -1.
            return Task.FromResult(CallFilterMethod(() => _filterManager.AllowSpecificSource(
                new IPEndPoint(IPAddress.Parse(request.SourceIp), (int)request.SourcePort))));
        }

        public override Task<NewFilterResult> AllowSubnet(AllowSubnetRequest request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterMethod(() =>
            {
                // Each subnet is allowed separately, and Math.Max keeps the largest code starting
                // from 0. For example, codes 0, 5, 2 report 5, and an empty list reports 0. If one
                // call throws, the remaining subnets are skipped and the reply has ErrorCode -1.
                var error = 0;
                foreach (var subnet in request.IpSubnets)
                {
                    error = Math.Max(_filterManager.AllowSubnet(subnet.Ip, subnet.Subnet).Error, error);
                }

                // The filter handles of the individual subnets are not kept; the reply's
                // FilterHandle is always 0.
                return new ApiResult<int>(0, error);
            }));
        }

        public override Task<FilterActionResult> RemoveFilter(RemoveFilterRequest request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterActionMethod(() => _filterManager.RemoveFilter(request.FilterHandle)));
        }

        public override Task<FilterActionResult> RemoveFilters(RemoveFiltersRequest request, ServerCallContext context)
        {
            var error = 0;
            // Every handle is tried even after a failure, and the last nonzero code wins. For
            // example, codes 3 then 7 report 7, and codes 3 then 0 report 3.
            foreach (var handle in request.FilterHandles)
            {
                var result = CallFilterActionMethod(() => _filterManager.RemoveFilter(handle));
                if (result.ErrorCode != 0)
                {
                    error = result.ErrorCode;
                }
            }

            // Success comes only from the error code, so a removal that returned false with code 0
            // still counts as success here.
            return Task.FromResult(new FilterActionResult { ErrorCode = error, Success = error == 0 });
        }

        public override Task<FilterActionResult> RemoveAllFilters(Empty request, ServerCallContext context)
        {
            return Task.FromResult(CallFilterActionMethod(() => _filterManager.RemoveAllFilters()));
        }

        public override Task<GatewayResult> GetDefaultGatewayIP(Empty request, ServerCallContext context)
        {
            var result = new GatewayResult();
            try
            {
                result.GatewayIp = _routeService.GetDefaultGatewayIP();
                // A null or empty gateway counts as failure. When an exception is thrown instead,
                // GatewayIp keeps its default.
                result.Success = !string.IsNullOrEmpty(result.GatewayIp);
                if (!result.Success)
                {
                    _logger.LogError("Default gateway IP is empty or null.");
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to get gateway IP");
                result.Success = false;
            }

            return Task.FromResult(result);
        }

        public override Task<RouteResult> AddRoute(RouteRequest request, ServerCallContext context)
        {
            // The route service returns a bool, which CallRouteMethod turns into Success or an
            // error message.
            return Task.FromResult(CallRouteMethod(() => _routeService.AddRoute(request)));
        }

        public override Task<RouteResult> DeleteRoute(RouteRequest request, ServerCallContext context)
        {
            return Task.FromResult(CallRouteMethod(() => _routeService.DeleteRoute(request)));
        }

        public override Task<GenerateErrorReply> GenerateError(Empty request, ServerCallContext context)
        {
            // Only writes an error log entry and returns an empty reply, so error logging can be
            // checked on demand.
            _logger.LogError("Manually created error test");
            return Task.FromResult(new GenerateErrorReply());
        }

        /// <summary>
        /// Zero in ErrorCode means success. When the delegate throws, FilterHandle keeps its
        /// default and ErrorCode is set to -1, so callers must check ErrorCode before using the
        /// handle.
        /// </summary>
        private NewFilterResult CallFilterMethod(Func<ApiResult<int>> func)
        {
            var response = new NewFilterResult();
            try
            {
                var result = func();
                response.FilterHandle = result.Result;
                response.ErrorCode = result.Error;

                if (result.Error != 0)
                {
                    _logger.LogError($"{func.Method.Name} returns Error code {result.Error}");
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in " + func.Method.Name);
                response.ErrorCode = -1;
            }
            return response;
        }

        /// <summary>
        /// When the delegate throws, Success stays false and ErrorCode becomes -1; otherwise both
        /// come straight from the ApiResult.
        /// </summary>
        private FilterActionResult CallFilterActionMethod(Func<ApiResult<bool>> func)
        {
            var response = new FilterActionResult();
            try
            {
                var result = func();
                response.Success = result.Result;
                response.ErrorCode = result.Error;

                if (result.Error != 0)
                {
                    _logger.LogError($"{func.Method.Name} returns Error code {result.Error}");
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in " + func.Method.Name);
                response.ErrorCode = -1;
            }
            return response;
        }

        /// <summary>
        /// There is no error code here. A false return gives Success false with no message, while
        /// an exception gives Success false plus an ErrorMessage that names the delegate's method.
        /// </summary>
        private RouteResult CallRouteMethod(Func<bool> func)
        {
            var response = new RouteResult();

            try
            {
                var success = func();
                response.Success = success;

                if (!success)
                {
                    _logger.LogError($"{func.Method.Name} fails to execute");
                }
            }
            catch (Exception e)
            {
                var error = $"Exception in {func.Method.Name}";
                _logger.LogError(e, error);
                response.ErrorMessage = error;
            }

            return response;
        }
    }
}
