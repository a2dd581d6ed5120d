/*
 * Calls each System Service job over gRPC on the one running process. It covers liveness, internet
 * reachability steered by the fixture's check endpoint, and the current network and default
 * gateway steered by the route table file. It also covers filter handles for the network lock,
 * routes, the connection, key, log and update calls, and a refused call without the access token.
 * Because the process is shared, tests that change the endpoint or the route table restore it in a
 * finally block, and those that add filters remove them before returning.
 */
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.SystemService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Xunit;

namespace BrabeZa.SystemService.Tests
{
    /// <summary>
    /// Each job of the System Service, run through its gRPC surface on the started program.
    /// </summary>
    [Collection(nameof(SystemServiceCollection))]
    public class SystemServiceJobsTests
    {
        private readonly SystemServiceFixture _fixture;
        private readonly Grpc.SystemService.SystemServiceClient _client;

        public SystemServiceJobsTests(SystemServiceFixture fixture)
        {
            _fixture = fixture;
            _client = fixture.Client;
        }

        [Fact]
        public async Task Liveness_PingPingsAndGenerateErrorAnswer()
        {
            // The reply text is fixed; the request's message is not echoed back.
            Assert.Equal("Hello from the SystemService", _client.Ping(new SystemPingRequest { Message = "test" }).Message);
            Assert.NotNull(_client.GenerateError(new Empty()));

            // Streaming calls run under a 10 s token, so a stream that never yields fails the test
            // instead of hanging it.
            using var cts = new CancellationTokenSource(10000);
            using var pings = _client.Pings(new SystemPingRequest(), cancellationToken: cts.Token);
            Assert.True(await pings.ResponseStream.MoveNext(cts.Token));
            Assert.Equal("Scheduled ping from SystemService", pings.ResponseStream.Current.Message);
        }

        [Fact]
        public async Task InternetReachability_FollowsTheCheckEndpoint()
        {
            try
            {
                // Set first so the first check sees the expected body, whatever an earlier test
                // left.
                _fixture.NcsiAnswer = SystemServiceFixture.NcsiBody;
                Assert.Equal(InternetConnectivityState.InternetConnectivityStateAvailable,
                    _client.GetInternetReachability(new GetInternetReachabilityRequest()).State);

                using var cts = new CancellationTokenSource(10000);
                using var stream = _client.GetInternetReachabilityUpdateStream(new GetInternetReachabilityRequest(), cancellationToken: cts.Token);
                // Only checks that the stream yields a first update, not what state it carries.
                Assert.True(await stream.ResponseStream.MoveNext(cts.Token));

                // A body other than the expected one is a captive portal; an endpoint that does not answer is unknown.
                _fixture.NcsiAnswer = "<html>Sign in</html>";
                // Each call is asserted straight after the endpoint changes, so
                // GetInternetReachability must reflect the endpoint's current answer rather than
                // an earlier result.
                Assert.Equal(InternetConnectivityState.InternetConnectivityStateCaptive,
                    _client.GetInternetReachability(new GetInternetReachabilityRequest()).State);
                // Null stops the listener, so the check gets no answer at all.
                _fixture.NcsiAnswer = null;
                Assert.Equal(InternetConnectivityState.InternetConnectivityStateUnknown,
                    _client.GetInternetReachability(new GetInternetReachabilityRequest()).State);
            }
            finally
            {
                // Restores the body, and restarts the listener if it was stopped, for the tests
                // that follow.
                _fixture.NcsiAnswer = SystemServiceFixture.NcsiBody;
            }
        }

        [Fact]
        public async Task CurrentNetwork_IsTheDefaultRoutesInterfaceAndStreamStartsWithIt()
        {
            // The current network is fetched with the same request type that the change stream
            // takes.
            var current = _client.GetCurrentNetwork(new GetNetworkChangeUpdateRequest()).NetworkInfo;
            // The default route of the test's route table goes out through the loopback interface.
            Assert.StartsWith("lo", current.NetworkId);
            // The interface type comes from the interface the default route names, which is the
            // loopback one here.
            Assert.Equal("Loopback", current.NetworkInterfaceType);

            using var cts = new CancellationTokenSource(10000);
            using var stream = _client.GetNetworkChangeUpdateStream(new GetNetworkChangeUpdateRequest(), cancellationToken: cts.Token);
            Assert.True(await stream.ResponseStream.MoveNext(cts.Token));
            // The stream's first message is the current network, sent before any change.
            Assert.Equal(current.NetworkId, stream.ResponseStream.Current.NetworkInfo.NetworkId);
        }

        [Fact]
        public async Task NetworkChange_FollowsTheDefaultRouteOfTheRouteTable()
        {
            // The original table is kept so the finally block can write it back.
            var table = File.ReadAllText(_fixture.RouteTable);
            using var cts = new CancellationTokenSource(20000);
            using var stream = _client.GetNetworkChangeUpdateStream(new GetNetworkChangeUpdateRequest(), cancellationToken: cts.Token);
            Assert.True(await stream.ResponseStream.MoveNext(cts.Token));
            var network = stream.ResponseStream.Current.NetworkInfo.NetworkId;

            // Without a default route there is no network and no gateway; restored, the network is back.
            try
            {
                // Keeps only the header line, so the table has no rows and no default route.
                File.WriteAllText(_fixture.RouteTable, table.Split('\n')[0] + "\n");
                // The service notices the rewritten file and pushes an update; the whole test has
                // 20 s for its three stream messages.
                Assert.True(await stream.ResponseStream.MoveNext(cts.Token));
                // With no default route the network id is an empty string, both on the stream and
                // from GetCurrentNetwork.
                Assert.Equal("", stream.ResponseStream.Current.NetworkInfo.NetworkId);
                Assert.Equal("", _client.GetCurrentNetwork(new GetNetworkChangeUpdateRequest()).NetworkInfo.NetworkId);
                Assert.False(_client.GetDefaultGatewayIP(new Empty()).Success);
            }
            finally
            {
                // Written back even when an assertion fails, so later tests in the collection
                // still find the default route.
                File.WriteAllText(_fixture.RouteTable, table);
            }

            // Restoring the file brings a further update with the original network id and the
            // fixture's gateway.
            Assert.True(await stream.ResponseStream.MoveNext(cts.Token));
            Assert.Equal(network, stream.ResponseStream.Current.NetworkInfo.NetworkId);
            Assert.Equal(SystemServiceFixture.Gateway, _client.GetDefaultGatewayIP(new Empty()).GatewayIp);
        }

        [Fact]
        public void XvDns_OnTheTunAdapterAllowsEachOfItsDnsServers()
        {
            // The TUN adapter is found through WMI; its DNS servers are those of the interface it rides on here.
            var servers = NetworkInterface.GetAllNetworkInterfaces()
                .First(x => x.NetworkInterfaceType == NetworkInterfaceType.Loopback).GetIPProperties().DnsAddresses.Count;
            var xvDns = _client.AllowXvDns(new AllowXvDnsRequest { AdapterType = AdapterType.Tun });
            Assert.Equal(0, xvDns.ErrorCode);
            Assert.True(xvDns.DnsFilter1 > 0);
            // A second DNS filter exists exactly when there is more than one server. For example,
            // one server leaves DnsFilter2 at zero or below.
            Assert.Equal(servers > 1, xvDns.DnsFilter2 > 0);
            // Removes the XvDns filters again so no handle outlives the test.
            Assert.True(_client.BlockXvDns(new Empty()).Success);
        }

        [Fact]
        public void Filters_NetworkLockIsBuiltAndTakenDown()
        {
            // Block-all comes before the allow calls. Its handle is used below as a lower bound
            // and as a handle that RemoveAllFilters must take away.
            var blockAll = _client.BlockAll(new Empty());
            Assert.Equal(0, blockAll.ErrorCode);
            Assert.True(blockAll.FilterHandle > 0);

            // A tunnel is let through after block-all; each exception gets its own handle.
            var handles = new[]
            {
                _client.AllowTunnel(new AllowTunnelRequest { AdapterId = "{tun-adapter}" }),
                _client.AllowLoopback(new Empty()),
                _client.AllowOutboundDhcp(new Empty()),
                _client.AllowSubnet(new AllowSubnetRequest { IpSubnets = { new IpSubnet { Ip = "192.168.0.0", Subnet = "255.255.0.0" } } }),
                _client.AllowSpecificIp(new AllowSpecificIpRequest { Ip = "198.51.100.7" }),
                _client.BlockAllDns(new Empty()),
            };
            // Every allow call, and BlockAllDns, must succeed with code 0.
            Assert.All(handles, x => Assert.Equal(0, x.ErrorCode));
            var tunnel = handles[0].FilterHandle;
            // Handles rise in order of creation, so the tunnel, added after block-all, must have
            // the larger one.
            Assert.True(tunnel > blockAll.FilterHandle);

            // The VPN DNS exception takes the DNS servers of the adapter type; BlockXvDns removes it again.
            var xvDns = _client.AllowXvDns(new AllowXvDnsRequest { AdapterType = AdapterType.Internet });
            Assert.Equal(0, xvDns.ErrorCode);
            Assert.True(xvDns.DnsFilter1 > 0);
            Assert.True(_client.BlockXvDns(new Empty()).Success);
            // Once BlockXvDns has run, the first DNS filter's handle is no longer known to
            // RemoveFilter.
            Assert.False(_client.RemoveFilter(new RemoveFilterRequest { FilterHandle = xvDns.DnsFilter1 }).Success);

            var specificIp = handles[4].FilterHandle;
            // The specific-IP handle can be removed once on its own.
            Assert.True(_client.RemoveFilter(new RemoveFilterRequest { FilterHandle = specificIp }).Success);
            var removeFilters = _client.RemoveFilters(new RemoveFiltersRequest { FilterHandles = { handles[5].FilterHandle, specificIp } });
            // The batch names a handle that is already removed, so the whole call reports failure
            // with a non-zero code.
            Assert.False(removeFilters.Success);
            Assert.NotEqual(0, removeFilters.ErrorCode);

            // Remove-all leaves no filter of ours: the tunnel's handle is gone too.
            Assert.True(_client.RemoveAllFilters(new Empty()).Success);
            // After remove-all, removing even the tunnel or block-all handle by itself fails.
            Assert.False(_client.RemoveFilter(new RemoveFilterRequest { FilterHandle = tunnel }).Success);
            Assert.False(_client.RemoveFilter(new RemoveFilterRequest { FilterHandle = blockAll.FilterHandle }).Success);
            // The PKF variant still succeeds when no filter of ours remains.
            Assert.True(_client.PkfRemoveAllFilters(new Empty()).Success);
        }

        [Fact]
        public void Filters_OlderNetworkLockCallsStillServed()
        {
            // ClearAndBlockAll first takes away every filter of ours, then blocks all.
            var earlier = _client.BlockAll(new Empty()).FilterHandle;
            var blockAll = _client.ClearAndBlockAll(new Empty());
            Assert.Equal(0, blockAll.ErrorCode);
            // The handle from the earlier BlockAll is no longer removable after ClearAndBlockAll.
            Assert.False(_client.RemoveFilter(new RemoveFilterRequest { FilterHandle = earlier }).Success);

            var vpnDns = _client.AllowVpnDns(new AllowVpnDnsRequest { Server1 = "10.255.255.1" });
            Assert.True(vpnDns.DnsFilter1 > 0);
            // With only Server1 given, no second DNS filter is made and DnsFilter2 comes back as
            // -1.
            Assert.Equal(-1, vpnDns.DnsFilter2);
            Assert.Equal(0, _client.AllowSpecificSource(new AllowSpecificSourceRequest { SourceIp = "127.0.0.1", SourcePort = 4433 }).ErrorCode);
            Assert.Equal(0, _client.AllowSpecificProtocol(new AllowSpecificProtocolRequest
            {
                Protocol = Protocol.Udp, SourceIp = "0.0.0.0", SourcePort = 0, DestIp = "203.0.113.9", DestPort = 1194
            }).ErrorCode);
            Assert.Equal(0, _client.AllowDnsOnInterface(new AllowDnsOnInterfaceRequest { AdapterId = "{tun-adapter}" }).ErrorCode);
            Assert.Equal(0, _client.BlockDns(new Empty()).ErrorCode);
            // Clears everything this test added, including the block-all made by ClearAndBlockAll.
            Assert.True(_client.RemoveAllFilters(new Empty()).Success);
        }

        [Fact]
        public void Filters_BadInputIsReportedAsAnErrorCode()
        {
            // An empty adapter id and an address that does not parse come back as non-zero codes
            // rather than as RpcExceptions.
            Assert.NotEqual(0, _client.AllowTunnel(new AllowTunnelRequest { AdapterId = "" }).ErrorCode);
            Assert.NotEqual(0, _client.AllowSpecificIp(new AllowSpecificIpRequest { Ip = "not-an-ip" }).ErrorCode);
            // A mask that is not contiguous, and an address that does not parse (an exception: error -1).
            Assert.NotEqual(0, _client.AllowSubnet(new AllowSubnetRequest { IpSubnets = { new IpSubnet { Ip = "10.0.0.0", Subnet = "255.0.255.0" } } }).ErrorCode);
            // The exact -1 pins the exception path; the non-contiguous mask above only has to be
            // non-zero.
            Assert.Equal(-1, _client.AllowSubnet(new AllowSubnetRequest { IpSubnets = { new IpSubnet { Ip = "10.0.0.x", Subnet = "255.0.0.0" } } }).ErrorCode);
        }

        [Fact]
        public void Routes_DefaultGatewayAddAndDelete()
        {
            var gateway = _client.GetDefaultGatewayIP(new Empty());
            Assert.True(gateway.Success);
            // The gateway read back is the one in the fixture's route table row.
            Assert.Equal(SystemServiceFixture.Gateway, gateway.GatewayIp);

            var route = new RouteRequest { Route = new IpSubnet { Ip = "10.8.0.0", Subnet = "255.255.0.0" }, Gateway = SystemServiceFixture.Gateway };
            Assert.True(_client.AddRoute(route).Success);
            // Adding the same route twice fails the second time, and deleting it twice fails
            // likewise, so the pair leaves the routes as they were.
            Assert.False(_client.AddRoute(route).Success);
            Assert.True(_client.DeleteRoute(route).Success);
            Assert.False(_client.DeleteRoute(route).Success);

            // A request without a Route is refused with a non-empty error message, not with an
            // exception.
            var noRoute = _client.AddRoute(new RouteRequest { Gateway = SystemServiceFixture.Gateway });
            Assert.False(noRoute.Success);
            Assert.False(string.IsNullOrEmpty(noRoute.ErrorMessage));
        }

        [Fact]
        public void ConnectionStateAnalyticsKeyLogsAndUpdate()
        {
            // Both setters only have to report success; nothing reads the state back here.
            Assert.True(_client.SetConnectionState(new ConnectionStateRequest
            {
                Connected = true, ConnectedProtocol = ConnectedProtocol.LightwayUdp, EndpointIp = "203.0.113.5"
            }).Success);
            Assert.True(_client.SetSoldavelEnabled(new SetSoldavelEnabledRequest { Enabled = true }).Success);

            // The data key is 16 key bytes and 16 IV bytes, and the same on every call.
            var key = _client.GetEncryptionKey(new GetEncryptionKeyRequest());
            Assert.Equal(16, key.Key.Length);
            Assert.Equal(16, key.Iv.Length);
            // Protobuf messages compare by field values, so this checks that both calls return the
            // same key and IV bytes.
            Assert.Equal(key, _client.GetEncryptionKey(new GetEncryptionKeyRequest()));

            var logs = _client.GetInterferingFilterLogs(new Empty());
            // ErrorSuccess here covers only the log query itself; the entries are not checked.
            Assert.Equal(WindowsError.ErrorSuccess, logs.Error);

            // The update is handed to the updater; a failure on the way would come back as an RpcException.
            Assert.NotNull(_client.PerformUpdate(new PerformUpdateRequest { ForegroundUpdate = true, AutoUpdateBaseUrl = "http://127.0.0.1/updates" }));
        }

        [Fact]
        public void CallsWithoutTheAccessTokenAreRefused()
        {
            // The channel has the client's TLS files but no token, so the call reaches the service
            // and is refused by the token check.
            var channel = _fixture.CreateChannelWithoutToken();
            try
            {
                var error = Assert.Throws<RpcException>(() =>
                    new Grpc.SystemService.SystemServiceClient(channel).Ping(new SystemPingRequest()));
                // Unauthenticated, rather than a connection error, shows that the refusal came
                // from the token check.
                Assert.Equal(StatusCode.Unauthenticated, error.StatusCode);
            }
            finally
            {
                // Shut down in the finally block so the channel is released even when an assertion
                // fails.
                channel.ShutdownAsync().Wait();
            }
        }
    }
}
