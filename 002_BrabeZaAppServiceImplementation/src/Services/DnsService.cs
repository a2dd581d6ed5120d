/*
 * Opens DNS exceptions in the system service's traffic filter for the VPN's own DNS servers,
 * removes them again, and can block all DNS. AllowXvDns maps the endpoint protocol to an adapter
 * type, fetches that adapter's two DNS servers and stores the two filter handles the system
 * service returns. BlockXvDns removes those handles and clears the stored reply, so the two calls
 * work as a pair.
 */
using BrabeZa.Common.Networking;
using BrabeZa.SystemService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Services;

public class DnsService : IDnsService
{
    private readonly SystemService.Grpc.SystemService.SystemServiceClient _systemServiceClient;
    private readonly ILogger<DnsService> _logger;
    private readonly INetworkHelperService _networkHelperService;
    /// <summary>
    /// Holds the handles from the latest AllowXvDns call. It is null before the first call and
    /// after BlockXvDns, and a second AllowXvDns replaces the stored pair.
    /// </summary>
    private AllowVpnDnsResponse _dnsFilters;

    public DnsService(SystemService.Grpc.SystemService.SystemServiceClient systemServiceClient, ILogger<DnsService> logger,
                      INetworkHelperService networkHelperService)
    {
        _systemServiceClient = systemServiceClient;
        _logger = logger;
        _networkHelperService = networkHelperService;
    }

    public void AllowXvDns(VpnProtocol endpointProtocol)
    {
        var adapterType = ProtocolAdapterMapping.ProtocolToAdapterType(endpointProtocol);
        var (server1, server2) = _networkHelperService.GetXvDnsServers(adapterType);

        _dnsFilters = _systemServiceClient.AllowVpnDns(new AllowVpnDnsRequest
                                                       {
                                                           Server1 = server1,
                                                           Server2 = server2
                                                       });

        _logger.LogInformation($"AllowXvDns: Allowing DNS traffic to {server1} and {server2}");
    }

    public void BlockXvDns()
    {
        // With no stored reply both handles fall back to 0, and the remove request is still sent
        // with those two values.
        var dnsFilterHandle = _dnsFilters?.DnsFilter1 ?? 0;
        var dnsFilterHandle2 = _dnsFilters?.DnsFilter2 ?? 0;

        _systemServiceClient.RemoveFilters(new RemoveFiltersRequest
                                           {
                                               FilterHandles =
                                               {
                                                   dnsFilterHandle,
                                                   dnsFilterHandle2
                                               }
                                           });

        _dnsFilters = null;
        _logger.LogInformation("ConnectionEnd: Removed Dns exceptions.");
    }

    public void BlockAllDns()
    {
        // The returned handle is only logged, not stored, so BlockXvDns does not remove this
        // filter.
        var newFilterResult = _systemServiceClient.BlockDns(new Empty());
        _logger.LogInformation($"BlockDns: Blocking all DNS. Handle: {newFilterResult.FilterHandle}");
    }
}
