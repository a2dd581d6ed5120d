/*
 * Builds the ordered list of VPN endpoints to try for a place. Dedicated-IP places get endpoints
 * from the DIP configuration cache, each carrying a DIP access token. Other places combine
 * endpoints generated by the Xc client with client SDK instances from the instance cache. When SDK
 * endpoints exist and split tunnelling is off, the cache's pecking order for the place sets the
 * front of the list: matched entries are taken out of the Xc list, and the leftover Xc endpoints
 * follow. Otherwise only the Xc endpoints are returned.
 */
using BrabeZa.AppService.Implementation.KapeTokenLibrary;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using BrabeZa.AppService.Implementation.Services.Dip;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.FeatureFlags;
using Microsoft.Extensions.Logging;
using uniffi.dalnelor_shared_types;
using Xc;
using IVpnInstanceCache = BrabeZa.AppService.Implementation.NorvalinTokenLibrary.IVpnInstanceCache;

namespace BrabeZa.AppService.Implementation.Vpn.Connection;

internal class VpnEndpointProvider : IVpnEndpointProvider
{
    private readonly IDipService _dipService;
    private readonly IDipConfigurationCache _dipConfigurationCache;
    private readonly IVpnInstanceCache _vpnInstanceCache;
    private readonly IWindowsClientAdapter _client;
    private readonly IFeatureProvider _featureProvider;
    private readonly IParameterService _parameterService;
    private readonly ILogger<VpnEndpointProvider> _logger;

    public VpnEndpointProvider(
        IDipService dipService,
        IDipConfigurationCache dipConfigurationCache,
        IVpnInstanceCache vpnInstanceCache,
        IWindowsClientAdapter client,
        IFeatureProvider featureProvider,
        IParameterService parameterService,
        ILogger<VpnEndpointProvider> logger)
    {
        _dipService = dipService;
        _dipConfigurationCache = dipConfigurationCache;
        _vpnInstanceCache = vpnInstanceCache;
        _client = client;
        _featureProvider = featureProvider;
        _parameterService = parameterService;
        _logger = logger;
    }

    public async Task<List<IVpnEndpoint>> GetEndpointsAsync(IPlace place, CancellationToken cancellationToken)
    {
        var protocol = _parameterService.GetParameter(ParameterName.Protocol)?.Protocol;
        // Split tunnelling counts as enabled for every mode except None and Autoexclude.
        var isSplitTunnelingEnabled = !_parameterService.GetParameter(ParameterName.SplitTunnelMode).SplitTunnelMode.IsOneOf(SplitTunnelMode.None, SplitTunnelMode.Autoexclude);
        if (place is XvPlace xvPlace && xvPlace.IsDip)
        {
            return GetDipEndpoints(xvPlace);
        }

        // SDK endpoints are collected only under the BrabeZaClientApi feature. With the protocol
        // set to BrabeZaClientApi, Xc endpoints are skipped entirely, so the result holds SDK
        // endpoints alone, or is empty when split tunnelling is on.
        var clientSdkEndpoints = _featureProvider.HasFeature(Features.BrabeZaClientApi) ? GetClientSdkEndpoints(place.PlaceId).ToList() : new List<IVpnEndpoint>();
        var xvClientEndpoints = protocol == Protocol.BrabeZaClientApi ? new List<IVpnEndpoint>() : await GetXcEndpointsAsync(place, cancellationToken);

        // Only prioritise pkf if split tunnelling is disabled. pkf does not support split tunnelling
        if (clientSdkEndpoints.Any() && !isSplitTunnelingEnabled)
        {
            var mergedEndpoints = new List<IVpnEndpoint>();

            // Pecking order entries with no match are skipped. Example: an order of WireGuard at
            // IP A, then a Lightway entry, with two Lightway endpoints in the Xc list where only
            // the first matches, gives WireGuard A, that Lightway endpoint, then the other
            // Lightway endpoint.
            foreach (var endpointConfiguration in _vpnInstanceCache.GetPeckingOrder(place.PlaceId).ToList())
            {
                var endpoint = FindMatchingEndpoints(endpointConfiguration, clientSdkEndpoints, xvClientEndpoints);

                if (endpoint != null)
                {
                    mergedEndpoints.Add(endpoint);
                }
            }

            // Add all remaining XvEndpoints so tun-creating command are handled properly on windows
             mergedEndpoints.AddRange(xvClientEndpoints);

            return mergedEndpoints.ToList();
        }

        return xvClientEndpoints;
    }

    private IVpnEndpoint? FindMatchingEndpoints(EndpointConfiguration endpointConfiguration, List<IVpnEndpoint> clientSdkEndpoints, List<IVpnEndpoint> xvClientEndpoints)
    {
        switch (endpointConfiguration)
        {
            case EndpointConfiguration.WireGuard wireGuard:
                return clientSdkEndpoints.FirstOrDefault(x => x.IP == wireGuard.ip.Value());
            case EndpointConfiguration.Lightway lightway:
            {
                var endpoint = xvClientEndpoints.FirstOrDefault(x => x.Protocol == lightway.ToXcProtocol() && x.ObfsMethodName == lightway.obfuscation.ToObfuscationString());
                if (endpoint != null)
                {
                    xvClientEndpoints.Remove(endpoint);
                }

                return endpoint;
            }
            case EndpointConfiguration.OpenVpn openVpn:
            {
                var endpoint = xvClientEndpoints.FirstOrDefault(x => x.Protocol == openVpn.ToXcProtocol());
                if (endpoint != null)
                {
                    xvClientEndpoints.Remove(endpoint);
                }

                return endpoint;
            }
            default:
                return null;
        }
    }

    private async Task<List<IVpnEndpoint>> GetXcEndpointsAsync(IPlace place, CancellationToken cancellationToken)
    {
        var endpoints = _client.GenerateVpnEndpoints(place);
        // An empty result triggers one refresh by place and one regeneration; if the list is still
        // empty, it is returned empty.
        if (endpoints.Count == 0)
        {
            await _client.MaybeRefreshAsync(RefreshType.ByPlace, cancellationToken);
            endpoints = _client.GenerateVpnEndpoints(place);
        }

        return endpoints;
    }

    private List<IVpnEndpoint> GetDipEndpoints(XvPlace place)
    {
        var dipEndpoints = _dipConfigurationCache.GetDipEndpoints(place.Ip);
        // One token, fetched for the place IP, is shared by every endpoint built below.
        var token = _dipService.GetAccessToken(place.Ip);
        var dipEndpointsConfiguration = new List<IVpnEndpoint>();
        foreach (var dipEndpoint in dipEndpoints)
        {
            var dipEndpointManager = new DipEndpoint(
                dipEndpoint.Host,
                dipEndpoint.Ip,
                dipEndpoint.Port,
                dipEndpoint.Protocol,
                token,
                place.IsDip,
                place.LocationName);
            dipEndpointsConfiguration.Add(dipEndpointManager);
        }

        // Endpoints are sorted by protocol; OrderBy is stable, so endpoints with equal protocol
        // keep the cache's order.
        dipEndpointsConfiguration = dipEndpointsConfiguration.OrderBy(x => x.Protocol).ToList();
        return dipEndpointsConfiguration;
    }

    private IEnumerable<IVpnEndpoint>? GetClientSdkEndpoints(uint placeId)
    {
        var protocol = _parameterService.GetParameter(ParameterName.Protocol).Protocol;
        // SDK endpoints apply only to Auto or BrabeZaClientApi; a null from the cache becomes an
        // empty list.
        if (protocol is Protocol.Auto or Protocol.BrabeZaClientApi)
        {
            _logger.LogInformation("Retrieving information from client sdk");
            return _vpnInstanceCache.GetInstances(placeId) ?? new List<WireGuardEndpoint>();
        }

        return new List<IVpnEndpoint>();
    }
}
