using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.Common.Shared;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;
using Xc;
using IVpnServiceEventSink = BrabeZa.VpnService.Grpc.IVpnServiceEventSink;
using OvpnSettings = BrabeZa.VpnService.Grpc.OvpnSettings;
using VpnServiceClient = BrabeZa.VpnService.Grpc.VpnService.VpnServiceClient;

namespace BrabeZa.AppService.Implementation.Vpn.Attempt;

public class VpnConnectionAttemptFactory : IVpnConnectionAttemptFactory
{
    private readonly ILoggerFactory _loggerFactory;

    public VpnConnectionAttemptFactory(ILoggerFactory loggerFactory)
    {
        _loggerFactory = loggerFactory;
    }

    /// <summary>
    /// Only the logger is created here; every other argument is passed straight to the attempt. The
    /// optional values default to automatic Lightway cipher detection, no LAN routes, no pkf
    /// client, an empty custom SNI, Soldavel off and no OpenVPN settings.
    /// </summary>
    public IVpnConnectionAttempt Create(
        uint connectionId,
        IVpnEndpoint endpoint,
        List<VpnEndpointWrapper> supplementaryEndpoints,
        VpnServiceClient vpnServiceClient,
        IWindowsClientAdapter client,
        IVpnServiceEventSink eventSink,
        TimeSpan? timeout,
        string locationName,
        ThreatManagerSettings threatManagerSettings,
        LightwayCipherParameter cipher = LightwayCipherParameter.CipherAutoDetect,
        bool addLanRoutes = false,
        bool usePkfClient = false,
        string lightwayCustomSni = "",
        bool enableSoldavel = false,
        OvpnSettings ovpnSettings = null)
    {
        // Each call builds a new attempt with its own logger, so attempts share no state through
        // this factory.
        return new VpnConnectionAttempt(_loggerFactory.CreateLogger<VpnConnectionAttempt>(), connectionId, endpoint, supplementaryEndpoints, vpnServiceClient, client, eventSink, timeout, locationName, threatManagerSettings, cipher, addLanRoutes, usePkfClient, lightwayCustomSni, enableSoldavel, ovpnSettings);
    }
}
