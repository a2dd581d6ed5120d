/*
 * Runs a fake system-service implementation behind LoopbackService and drives it through
 * SystemServiceClientFactory. The first test checks a unary call, a call from the earlier RPC set
 * and a server stream end to end. A second test checks that the adapter-type conversions undo each
 * other for every enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.SystemService.Grpc;
using Google.Protobuf;
using Grpc.Core;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using SystemGrpc = BrabeZa.SystemService.Grpc.SystemService;

namespace BrabeZa.Grpc.Tests
{
    public class SystemServiceContractTests
    {
        private sealed class FakeSystemService : SystemGrpc.SystemServiceBase
        {
            /// <summary>
            /// Sixteen bytes each of key and IV, so the client sees 32 in total.
            /// </summary>
            public override Task<GetEncryptionKeyReply> GetEncryptionKey(GetEncryptionKeyRequest request, ServerCallContext context)
            {
                return Task.FromResult(new GetEncryptionKeyReply
                {
                    Key = ByteString.CopyFrom(Enumerable.Repeat((byte)7, 16).ToArray()),
                    Iv = ByteString.CopyFrom(Enumerable.Repeat((byte)9, 16).ToArray())
                });
            }

            // One of the earlier generation's RPCs, bound beside the newer ones.
            public override Task<NewFilterResult> AllowSpecificSource(AllowSpecificSourceRequest request, ServerCallContext context)
            {
                // Echoes the request's port as the handle, so the client can check that its field
                // crossed the wire.
                return Task.FromResult(new NewFilterResult { FilterHandle = (int)request.SourcePort, ErrorCode = 0 });
            }

            /// <summary>
            /// Writes two states and returns, which ends the stream and stops the client's read
            /// loop.
            /// </summary>
            public override async Task GetInternetReachabilityUpdateStream(GetInternetReachabilityRequest request,
                IServerStreamWriter<GetInternetReachabilityReply> responseStream, ServerCallContext context)
            {
                await responseStream.WriteAsync(new GetInternetReachabilityReply { State = InternetConnectivityState.InternetConnectivityStateCaptive });
                await responseStream.WriteAsync(new GetInternetReachabilityReply { State = InternetConnectivityState.InternetConnectivityStateAvailable });
            }
        }

        [Fact]
        public async Task Calls_and_the_reachability_stream_reach_the_service_through_the_client_factory()
        {
            using var service = new LoopbackService(ServiceType.SystemService, SystemGrpc.BindService(new FakeSystemService()));
            // The factory is built on LoopbackService's DiskIo and PortHelper, so it reads the
            // port, token and certificate files the server instance just wrote.
            var client = new SystemServiceClientFactory(LoopbackService.DiskIo, LoopbackService.PortHelper, new GrpcChannelFactory(),
                new GrpcCredentialProvider(LoopbackService.DiskIo), NullLogger<SystemGrpc.SystemServiceClient>.Instance).GetClient();

            var key = await client.GetEncryptionKeyAsync(new GetEncryptionKeyRequest());
            Assert.Equal(32, key.Key.Concat(key.Iv).Count());
            // This is the synchronous variant. 5353 coming back as the handle shows that both the
            // request and the reply were carried.
            var filter = client.AllowSpecificSource(new AllowSpecificSourceRequest { SourceIp = "127.0.0.1", SourcePort = 5353 });
            Assert.Equal(5353, filter.FilterHandle);

            using var call = client.GetInternetReachabilityUpdateStream(new GetInternetReachabilityRequest());
            var states = new List<InternetConnectivityState>();
            // MoveNext returns false once the server method finishes, which here is after exactly
            // two replies.
            while (await call.ResponseStream.MoveNext(CancellationToken.None))
            {
                states.Add(call.ResponseStream.Current.State);
            }
            // The server writes the service's names, the app reads them under its own (002 Converters).
            Assert.Equal(new[] { InternetConnectivityState.Captive, InternetConnectivityState.Online }, states);
        }

        [Fact]
        public void Every_adapter_type_maps_to_the_networking_adapter_type_and_back()
        {
            // A value that either mapping loses or remaps breaks the round trip, so each
            // AdapterType must map to a distinct networking type and back.
            foreach (var adapterType in Enum.GetValues<AdapterType>())
            {
                Assert.Equal(adapterType, adapterType.ToAdapterType().ToGrpcAdapterType());
            }
        }
    }
}
