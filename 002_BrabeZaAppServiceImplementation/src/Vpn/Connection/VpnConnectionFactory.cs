/*
 * Builds a VpnConnection for each connect from state the factory holds plus the caller's
 * per-connection choices. The gRPC client is fetched once and shared by every connection it
 * creates. The cipher setting, the adapter client and a new NetworkLockSession are produced again
 * on every Create. The caller passes the network-lock and LAN flags, the session id, the place,
 * the timeout and an optional endpoint to try first.
 */
using System;
using Microsoft.Extensions.Logging;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.VpnService.Grpc;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Vpn.Session;
using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public class VpnConnectionFactory : IVpnConnectionFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IXcClientManager _xcClientManager;
        private readonly IVpnServiceEventSink _vpnServiceEventSink;
        private readonly INetworkLockService _networkLockService;
        private readonly IPkfNetworkLockService _pkfNetworkLockService;
        private readonly IParameterService _parameterService;
        private readonly IAccdService _accdService;
        private readonly VpnService.Grpc.VpnService.VpnServiceClient _vpnServiceClient;

        public VpnConnectionFactory(
            IVpnServiceClientFactory vpnServiceClientFactory,
            ILoggerFactory loggerFactory,
            IXcClientManager xcClientManager,
            IVpnServiceEventSink vpnServiceEventSink,
            INetworkLockService networkLockService,
            IPkfNetworkLockService pkfNetworkLockService,
            IParameterService parameterService,
            IAccdService accdService)
        {
            // Fetched once in the constructor, so every connection made by this factory uses the
            // same VpnServiceClient.
            _vpnServiceClient = vpnServiceClientFactory.GetClient();
            _loggerFactory = loggerFactory;
            _xcClientManager = xcClientManager;
            _vpnServiceEventSink = vpnServiceEventSink;
            _networkLockService = networkLockService;
            _pkfNetworkLockService = pkfNetworkLockService;
            _parameterService = parameterService;
            _accdService = accdService;
        }

        public IVpnConnection Create(
            bool networkLockEnabled,
            bool unblockLan,
            uint sessionId,
            IPlace place,
            TimeSpan? attemptTimeout,
            IVpnEndpoint endpoint = null)
        {
            // Read on each Create, so a changed cipher parameter applies to the next connection
            // made.
            var cipher = _parameterService.GetParameter(ParameterName.LightwayCipher).LightwayCipher;
            // A separate lock session for each connection, built from the caller's flags with the
            // network-lock and Pkf network-lock services.
            var networkLockSession = new NetworkLockSession(networkLockEnabled, unblockLan, _networkLockService, _pkfNetworkLockService);
            // A null endpoint leaves RequestedEndpoint unset, so only generated endpoints are
            // tried.
            return new VpnConnection(
                sessionId,
                place,
                _vpnServiceClient,
                _loggerFactory,
                _xcClientManager.GetClient(),
                _vpnServiceEventSink,
                _accdService,
                networkLockSession,
                attemptTimeout,
                endpoint,
                cipher
            );
        }
    }

}
