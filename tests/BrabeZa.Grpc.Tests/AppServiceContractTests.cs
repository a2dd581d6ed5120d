/*
 * Checks the app service contract end to end against a fake implementation hosted by
 * LoopbackService: calls and the parameter stream made through the client factory, the event sink
 * raising parameter changes, and the JSON converter round-tripping the Settings array. Settings
 * holds one Parameter per setting kind; the fake records requests and streams back from that same
 * array, so each test can compare replies with those objects. The fake reports what it saw through
 * the replies' ErrorMessage string, which lets the test check the call's token and place without
 * extra fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Xunit;
using AppGrpc = BrabeZa.AppService.Grpc.AppService;

namespace BrabeZa.Grpc.Tests
{
    public class AppServiceContractTests
    {
        /// <summary>
        /// Each entry sets a different case of Parameter, so index 0 is the protocol and index 4
        /// the split-tunnel applications, the two the stream test asks for.
        /// </summary>
        private static readonly Parameter[] Settings =
        {
            new Parameter { Protocol = Protocol.Wireguard },
            new Parameter { LightwayCipher = LightwayCipherParameter.ChaCha20Poly1305 },
            new Parameter { UiConnectedAppQuitAction = UiAction.DontSend },
            new Parameter { ThreatManagerSettings = new ThreatManagerSettings { BlockAds = true, BlockMaliciousSites = true } },
            new Parameter
            {
                SplitTunnelApplications = new SplitTunnelApplications
                {
                    VpnApplications = { new SplitTunnelApplication { ApplicationName = "Browser", ApplicationPath = @"C:\Apps\browser.exe" } }
                }
            },
            new Parameter { LastActivated = Timestamp.FromDateTime(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc)) },
            new Parameter { PkfTunnels = 3 },
        };

        private sealed class FakeAppService : AppGrpc.AppServiceBase
        {
            /// <summary>
            /// The last request seen, compared by value with Settings after the call returns.
            /// </summary>
            public SetParametersRequest Received;

            public override Task<SetParametersReply> SetParameters(SetParametersRequest request, ServerCallContext context)
            {
                Received = request;
                // Returns the token the call arrived with, so the test can see the factory
                // attached LoopbackService's access token.
                return Task.FromResult(new SetParametersReply { ErrorMessage = LoopbackService.TokenOf(context) });
            }

            public override async Task GetParametersStream(GetParametersRequest request,
                IServerStreamWriter<GetParametersReply> responseStream, ServerCallContext context)
            {
                // Requested names map to parameter cases; a setting is written if its case was
                // asked for, in Settings' order, one reply each.
                var cases = request.Parameters.Select(ParameterConverter.GetCaseByName).ToList();
                foreach (var parameter in Settings.Where(p => cases.Contains(p.ParameterCase)))
                {
                    await responseStream.WriteAsync(new GetParametersReply { Parameters = { parameter } });
                }
            }

            public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
            {
                // Reports which Place case was set and the location id, giving Location:42 for the
                // request below.
                return Task.FromResult(new ConnectReply { ErrorMessage = request.Place.PlaceCase + ":" + request.Place.Location.Id });
            }
        }

        /// <summary>
        /// The factory resolves the loopback service through LoopbackService's disk IO and port
        /// helper, and its credentials come from a provider over the same disk IO.
        /// </summary>
        private static AppServiceClientFactory ClientFactory() => new AppServiceClientFactory(LoopbackService.DiskIo,
            LoopbackService.PortHelper, new GrpcChannelFactory(), new GrpcCredentialProvider(LoopbackService.DiskIo),
            NullLogger<AppGrpc.AppServiceClient>.Instance);

        [Fact]
        public async Task Calls_and_the_parameters_stream_reach_the_service_through_the_client_factory()
        {
            var impl = new FakeAppService();
            using var service = new LoopbackService(ServiceType.AppService, AppGrpc.BindService(impl));
            var client = ClientFactory().GetClient();

            var reply = await client.SetParametersAsync(new SetParametersRequest { Parameters = { Settings } });
            Assert.Equal(LoopbackService.AccessToken, reply.ErrorMessage);
            // Protobuf messages compare by value, so the received repeated field equals the array
            // that was sent.
            Assert.Equal(Settings, impl.Received.Parameters);

            var connect = await client.ConnectAsync(new ConnectRequest { Place = new Place { Location = new Location { Id = 42, Name = "Test" } } });
            Assert.Equal("Location:42", connect.ErrorMessage);

            var request = new GetParametersRequest { Parameters = { ParameterName.Protocol, ParameterName.SplitTunnelApplications } };
            using var call = client.GetParametersStream(request);
            var received = new List<Parameter>();
            while (await call.ResponseStream.MoveNext(CancellationToken.None))
            {
                received.AddRange(call.ResponseStream.Current.Parameters);
            }
            // Only Protocol and SplitTunnelApplications were requested, so just Settings[0] and
            // Settings[4] come back, in Settings' order.
            Assert.Equal(new[] { Settings[0], Settings[4] }, received);
        }

        [Fact]
        public void Event_sink_raises_the_parameters_of_the_service_stream()
        {
            using var service = new LoopbackService(ServiceType.AppService, AppGrpc.BindService(new FakeAppService()));
            using var received = new ManualResetEventSlim();
            using var sink = new AppServiceEventSinkFactory().Create(ClientFactory(), NullLoggerFactory.Instance);
            sink.ParametersChanged += reply => received.Set();

            // The test expects the first Start to succeed and a second while running to return
            // false; the parameter event then has up to twenty seconds to arrive.
            Assert.True(sink.Start());
            Assert.False(sink.Start());
            Assert.True(received.Wait(TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void Parameters_file_keeps_every_kind_of_setting()
        {
            var converter = new ParametersJsonConverter(NullLogger<ParametersJsonConverter>.Instance);

            // The same converter instance serializes and deserializes the Parameter values.
            var json = JsonConvert.SerializeObject(Settings, converter);
            var read = JsonConvert.DeserializeObject<IEnumerable<Parameter>>(json, converter).ToList();

            // The test expects the read list in parameter-case order, so the expected list is
            // sorted the same way; equal length and contents show no kind of setting was lost.
            Assert.Equal(Settings.OrderBy(p => p.ParameterCase), read);
        }
    }
}
