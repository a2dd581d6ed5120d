/*
 * Turns three server-streaming calls on a single VPN service client into plain .NET events. The
 * constructor gets the client, wraps each call in a named managed subscription and relays
 * subscription signals to the public events. Start starts all three subscriptions, and Dispose
 * disposes them.
 */
using System;
using BrabeZa.Common.Shared.Service;
using BrabeZa.VpnService.Grpc;
using Grpc.Core;

namespace BrabeZa.VpnService.Grpc
{
    public class VpnServiceEventSink : IVpnServiceEventSink, IDisposable
    {
        public event Action<ConnectionStateReply> VpnConnectionStateChanged;
        public event Action<DiagnosticsReply> NewDiagnosticsMessage;
        public event Action<bool> ServiceAvailableChanged;

        private readonly VpnService.VpnServiceClient _client;
        private readonly IManagedSubscription<ConnectionStateReply> _connectionState;
        private readonly IManagedSubscription<DiagnosticsReply> _diagnostics;
        private readonly IManagedSubscription<VpnPingReply> _ping;

        public VpnServiceEventSink(IVpnServiceClientFactory vpnServiceClientFactory, IManagedSubscriptionFactory subscriptionFactory)
        {
            _client = vpnServiceClientFactory.GetClient();
            // A lambda is passed instead of an open stream, so the subscription opens the call
            // when it chooses; every call reuses the one client held in _client.
            _connectionState = subscriptionFactory.Create<ConnectionStateReply>("VpnService->ConnectionState",
                () => _client.GetConnectionStateStream(new ConnectionStateRequest()));
            _diagnostics = subscriptionFactory.Create<DiagnosticsReply>("VpnService->Diagnostics",
                () => _client.GetDiagnosticsStream(new DiagnosticsRequest()));
            _ping = subscriptionFactory.Create<VpnPingReply>("VpnService->Ping",
                () => _client.Pings(new VpnPingRequest()));

            // The null-conditional Invoke drops a reply when nothing has subscribed to the outer
            // event, instead of throwing.
            _connectionState.NewReply += reply => VpnConnectionStateChanged?.Invoke(reply);
            _diagnostics.NewReply += reply => NewDiagnosticsMessage?.Invoke(reply);
            // Ping replies are never forwarded themselves; only the ping subscription's connection
            // flag is passed on, as ServiceAvailableChanged.
            _ping.ServiceConnectionChanged += b => ServiceAvailableChanged?.Invoke(b);
        }

        public void Start()
        {
            _connectionState.Start();
            _diagnostics.Start();
            _ping.Start();
        }

        public void Dispose()
        {
            _connectionState?.Dispose();
            _diagnostics?.Dispose();
            _ping?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
