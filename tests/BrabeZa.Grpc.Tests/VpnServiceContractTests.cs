/*
 * Checks the VPN service contract over a real mutual-TLS channel. A fake service records what
 * Connect receives and streams two connection states. One test drives the fake through
 * VpnServiceClientFactory and another through VpnServiceEventSink. The fake's fields are written
 * on the server side and read by the test only after the awaited call has returned.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Service;
using BrabeZa.VpnService.Grpc;
using Grpc.Core;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using VpnGrpc = BrabeZa.VpnService.Grpc.VpnService;

namespace BrabeZa.Grpc.Tests
{
    public class VpnServiceContractTests
    {
        private sealed class FakeVpnService : VpnGrpc.VpnServiceBase
        {
            /// <summary>
            /// Holds the last request and access token seen by Connect, for the test to inspect
            /// after the reply.
            /// </summary>
            public ConnectRequest Received;
            public string Token;

            public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
            {
                Received = request;
                Token = LoopbackService.TokenOf(context);
                // The reply embeds the location name, so the client can tell that nested endpoint
                // fields arrived.
                return Task.FromResult(new ConnectReply { Error = "refused: " + request.Endpoint.LocationName });
            }

            public override async Task GetConnectionStateStream(ConnectionStateRequest request,
                IServerStreamWriter<ConnectionStateReply> responseStream, ServerCallContext context)
            {
                // Sends Connecting first, then Connected with adapter and protocol set. The stream
                // ends when the method returns.
                await responseStream.WriteAsync(new ConnectionStateReply { State = new ConnectionState { Status = ConnectionState.Types.Status.Connecting } });
                await responseStream.WriteAsync(new ConnectionStateReply
                {
                    State = new ConnectionState { Status = ConnectionState.Types.Status.Connected, Adapter = Adapter.Wireguard, VpnEndpointProtocol = VpnProtocol.WireGuard }
                });
            }
        }

        /// <summary>
        /// Each call builds a new factory over the shared files that LoopbackService writes, so it
        /// finds whichever VPN server instance last recorded its port.
        /// </summary>
        private static VpnServiceClientFactory ClientFactory() => new VpnServiceClientFactory(LoopbackService.DiskIo,
            LoopbackService.PortHelper, new GrpcChannelFactory(), new GrpcCredentialProvider(LoopbackService.DiskIo),
            NullLogger<VpnGrpc.VpnServiceClient>.Instance);

        [Fact]
        public async Task Connect_and_the_state_stream_reach_the_service_through_the_client_factory()
        {
            var impl = new FakeVpnService();
            using var service = new LoopbackService(ServiceType.VpnService, VpnGrpc.BindService(impl));
            var client = ClientFactory().GetClient();

            // Sets fields across nested messages, a repeated field and several enums, so the
            // equality check below covers much of the request's shape.
            var request = new ConnectRequest
            {
                Endpoint = new VpnEndpoint
                {
                    Protocol = VpnProtocol.OpenvpnUdp, Ip = "127.0.0.1", Port = 1194, LocationName = "Test Location",
                    Credentials = new VpnCredentials { Username = "user", Password = "secret" },
                    WireGuardSettings = new WireGuardSettings { ClientPublicKey = "pub", AuthPort = 51820 }
                },
                Options = new VpnOptions { PaddingMode = VpnPaddingMode._450, Keepalive = 10 },
                RetryCount = 2,
                Cipher = VpnLightwayCipher.Chacha20Poly1305,
                ThreatManagerSettings = new ThreatManagerSettings { BlockAds = true, BlockTrackers = true },
                EnableSoldavel = true,
                OvpnSettings = new OvpnSettings { UseDco = true },
                SupplementaryEndpoints = { new VpnEndpoint { Protocol = VpnProtocol.LightwayTcp, Ip = "127.0.0.1" } }
            };
            var reply = await client.ConnectAsync(request);

            Assert.Equal("refused: Test Location", reply.Error);
            // Protobuf messages compare by value, so any field dropped or changed in transit fails
            // this check.
            Assert.Equal(request, impl.Received);
            // Passes only if Chacha20Poly1305 and Chacha20 are the same enum value.
            Assert.Equal(VpnLightwayCipher.Chacha20, impl.Received.Cipher);
            // Shows that the client factory attached the token from the file LoopbackService
            // wrote.
            Assert.Equal(LoopbackService.AccessToken, impl.Token);

            using var call = client.GetConnectionStateStream(new ConnectionStateRequest());
            var states = new List<ConnectionState>();
            while (await call.ResponseStream.MoveNext(CancellationToken.None))
            {
                states.Add(call.ResponseStream.Current.State);
            }
            Assert.Equal(new[] { ConnectionState.Types.Status.Connecting, ConnectionState.Types.Status.Connected },
                states.ConvertAll(s => s.Status));
            // Likewise requires Adapter.Wireguard, which the fake wrote, to equal Adapter.Wg.
            Assert.Equal(Adapter.Wg, states[1].Adapter);
        }

        [Fact]
        public void Event_sink_raises_the_state_changes_of_the_service_stream()
        {
            using var service = new LoopbackService(ServiceType.VpnService, VpnGrpc.BindService(new FakeVpnService()));
            using var connected = new ManualResetEventSlim();
            // using declarations dispose in reverse order, so the sink stops before the event and
            // the server are torn down.
            using var sink = new VpnServiceEventSink(ClientFactory(), new ManagedSubscriptionFactory(NullLoggerFactory.Instance));
            // The handler runs on the sink's side, and setting the event is its only signal back
            // to the test.
            sink.VpnConnectionStateChanged += reply =>
            {
                if (reply.State.Status == ConnectionState.Types.Status.Connected) connected.Set();
            };

            sink.Start();

            // Wait returns false if no Connected state arrives within 20 seconds, which fails the
            // test instead of hanging it.
            Assert.True(connected.Wait(TimeSpan.FromSeconds(20)));
        }
    }
}
