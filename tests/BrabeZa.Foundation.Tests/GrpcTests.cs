/*
 * Runs a TestGrpcService on a loopback port and checks the client side end to end: a managed
 * subscription to the state stream, the server's access-token check, and a client factory that
 * finds the service through its port and token files. Clients attach the token as access_token
 * call metadata through an interceptor. WaitUntil polls for up to ten seconds because replies and
 * events arrive on other threads.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Service;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.Foundation.Tests
{
    public class GrpcTests
    {
        private const string Token = "token-1";

        /// <summary>
        /// A null token makes a plain invoker that adds no metadata, which the server refuses like
        /// a wrong token; any other value is sent on every call.
        /// </summary>
        private static TestClient CreateClient(int port, string token)
        {
            var channel = new Channel("127.0.0.1", port, ChannelCredentials.Insecure);
            var invoker = token == null
                ? channel.CreateCallInvoker()
                : channel.Intercept(metadata =>
                {
                    metadata.Add("access_token", token);
                    return metadata;
                });
            return new TestClient(invoker);
        }

        private static void WaitUntil(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)), "timed out");
        }

        [Fact]
        public void StateStreamSendsTheCurrentStateAndKeepsSendingChanges()
        {
            using var service = new TestGrpcService(Token, "NotConnected");
            var client = CreateClient(service.Port, Token);
            var received = new ConcurrentQueue<string>();
            var connected = false;

            using var subscription = new ManagedSubscriptionFactory(NullLoggerFactory.Instance)
                .Create("Test->States", () => client.States());
            subscription.NewReply += received.Enqueue;
            subscription.ServiceConnectionChanged += x => connected = x;
            subscription.Start();

            // The first reply is the service's current state, sent on subscribing; waiting for
            // HasSubscribers too ensures RaiseState below has a listener, since with none the
            // raised states would be dropped.
            WaitUntil(() => received.Count == 1 && service.HasSubscribers);
            service.RaiseState("Connecting");
            service.RaiseState("Connected");
            // Three replies: the initial NotConnected plus the two raised changes, in that order.
            WaitUntil(() => received.Count == 3);

            Assert.Equal(new[] { "NotConnected", "Connecting", "Connected" }, received.ToArray());
            Assert.True(connected);
            Assert.True(service.HasSubscribers);
        }

        [Fact]
        public void ServerRefusesCallsWithoutTheServiceAccessToken()
        {
            using var service = new TestGrpcService(Token, "");

            // token-2 differs from the service's token and null sends none; both calls fail with
            // Unauthenticated, while the matching token gets its echo back.
            var wrong = Assert.Throws<RpcException>(() => CreateClient(service.Port, "token-2").Echo("hi"));
            var missing = Assert.Throws<RpcException>(() => CreateClient(service.Port, null).Echo("hi"));

            Assert.Equal(StatusCode.Unauthenticated, wrong.StatusCode);
            Assert.Equal(StatusCode.Unauthenticated, missing.StatusCode);
            Assert.Equal("hi", CreateClient(service.Port, Token).Echo("hi"));
        }

        [Fact]
        public void ClientFactoryFindsTheServiceThroughItsPortAndTokenFiles()
        {
            using var dir = new TestDataDir();
            using var service = new TestGrpcService(Token, "");
            var io = new DiskIOService();
            // What the App Service does at start: its token under Data, its port file under AllUsers.
            io.WriteAllText(new DiskFile(DiskArea.Data, "AccessTokens", "AppService_AccessToken"), Token);
            // The port file goes under AllUsers, the area the services write to.
            PortFileTests.CreateHelper(io, DiskArea.AllUsers).UpdatePort(service.Port, ServiceType.AppService);

            // The client reads them under its own area names (PrivateData, Grpc).
            var factory = new ServiceClientFactory<TestClient>(PortFileTests.CreateHelper(io, DiskArea.Grpc), io, new GrpcChannelFactory(),
                new InsecureCredentialProvider(), NullLogger.Instance);
            // The port was recorded for ServiceType.AppService and is requested as
            // ServiceType.App; the test expects both to reach the same service.
            var client = factory.GetClient(ServiceType.App, true, 5);

            Assert.True(factory.IsClientReady);
            Assert.Equal("ping", client.Echo("ping"));
        }

        /// <summary>
        /// Returns insecure credentials for every service type, matching the server port, which is
        /// bound with ServerCredentials.Insecure.
        /// </summary>
        private class InsecureCredentialProvider : IGrpcCredentialProvider
        {
            public ChannelCredentials GetCredentials(ServiceType serviceType) => ChannelCredentials.Insecure;
        }
    }
}
