/*
 * Declares one connection attempt and the factory that builds it. ConnectAsync reports success as
 * a bool and takes a retry count that defaults to zero. The factory gathers what an attempt needs:
 * a connection id, a primary endpoint plus supplementary ones, the VPN service client and event
 * sink, the shared library client adapter, an optional timeout, a location name and threat
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.Common.Shared;
using Xc;
using IVpnServiceEventSink = BrabeZa.VpnService.Grpc.IVpnServiceEventSink;
using OvpnSettings = BrabeZa.VpnService.Grpc.OvpnSettings;
using VpnServiceClient = BrabeZa.VpnService.Grpc.VpnService.VpnServiceClient;

namespace BrabeZa.AppService.Implementation.Vpn.Attempt
{
    public interface IVpnConnectionAttempt
    {
        Task<bool> ConnectAsync(CancellationToken cancellationToken = default, int retryCount = 0);
    }

    public interface IVpnConnectionAttemptFactory
    {
        /// <summary>
        /// Unless given, the cipher is auto-detected, LAN routes are off, the custom SNI is empty
        /// and the OpenVPN settings are null.
        /// </summary>
        IVpnConnectionAttempt Create(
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
            OvpnSettings ovpnSettings = null);
    }
}
