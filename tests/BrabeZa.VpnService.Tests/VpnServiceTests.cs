/*
 * Drives the running VPN service over gRPC: ping replies, then Lightway, WireGuard and OpenVPN
 * connects, with state changes read off a ConnectionState stream. The class fixture starts one
 * service for every test in the class, and the shared collection keeps these tests from running
 * alongside the other tests in it. WaitFor reads that stream forward until a status matches, so
 * the order of waits in a test must follow the order in which the service reports states. Request
 * builds one endpoint holding every protocol's fields, and WireGuard adds keys to it.
 */
using BrabeZa.VpnService.Grpc;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Xunit;
using Status = BrabeZa.VpnService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// The service's jobs through its gRPC surface, each protocol through its stand-in.
/// </summary>
[Collection(TestServices.DataFolder)]
public class VpnServiceTests : IClassFixture<VpnServiceFixture>
{
    /// <summary>
    /// Bound for every stream read: one token per WaitFor and one per single MoveNext.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
    private readonly Grpc.VpnService.VpnServiceClient _client;

    public VpnServiceTests(VpnServiceFixture fixture) => _client = fixture.Client;

    [Fact]
    public async Task PingPingsAndGenerateErrorAnswer()
    {
        // The unary ping answers with fixed text whatever message is sent.
        Assert.Equal("Hello from the VpnService", (await _client.PingAsync(new VpnPingRequest { Message = "hi" })).Message);

        using var pings = _client.Pings(new VpnPingRequest());
        // Only the first scheduled ping is read; the call is disposed at the end of the test.
        Assert.True(await pings.ResponseStream.MoveNext(new CancellationTokenSource(Timeout).Token));
        Assert.Equal("Scheduled ping from VpnService", pings.ResponseStream.Current.Message);

        Assert.NotNull(await _client.GenerateErrorAsync(new Empty()));
    }

    [Fact]
    public async Task LightwayConnectsReportsStateAndHiddenIpDiagnosticsThenDisconnects()
    {
        using var states = _client.GetConnectionStateStream(new ConnectionStateRequest());
        using var diagnostics = _client.GetDiagnosticsStream(new DiagnosticsRequest());

        var reply = await _client.ConnectAsync(Request(VpnProtocol.LightwayUdp));
        Assert.Equal("", reply.Error);
        // The stream's first reply may be the current state; WaitFor skips every status until
        // Connected.
        await WaitFor(states, Status.Connected);
        Assert.Equal(Status.Connected, (await _client.GetConnectionStateAsync(new ConnectionStateRequest())).State.Status);

        Assert.True(await diagnostics.ResponseStream.MoveNext(new CancellationTokenSource(Timeout).Token));
        var log = (await _client.GetDiagnosticsAsync(new DiagnosticsRequest())).Message;
        Assert.Contains("[Diagnostics] Online", log);
        // The endpoint IP from Request must not appear in the diagnostics text.
        Assert.DoesNotContain("192.0.2.10", log);

        Assert.Equal("", (await _client.DisconnectAsync(new DisconnectRequest())).Error);
        await WaitFor(states, Status.Disconnected);
    }

    [Fact]
    public async Task WireGuardConnectsAndDisconnectsTwiceInOneRun()
    {
        using var states = _client.GetConnectionStateStream(new ConnectionStateRequest());

        // The second connect takes the adapter's addresses away, the one the first gave it too, and gives it its own.
        await ConnectWireGuardAndDisconnect(states);
        await ConnectWireGuardAndDisconnect(states);
    }

    [Fact]
    public async Task WireGuardConnectsAfterAStartThatFailedOnABadServerKey()
    {
        using var states = _client.GetConnectionStateStream(new ConnectionStateRequest());
        // The stream's first reply (the current state) shows it is subscribed before the start that fails at once.
        Assert.True(await states.ResponseStream.MoveNext(new CancellationTokenSource(Timeout).Token));

        // A bad server key still gives an empty Error; the failure shows only as Connecting and
        // then Disconnected on the stream.
        Assert.Equal("", (await _client.ConnectAsync(WireGuard("not base64"))).Error);
        await WaitFor(states, Status.Connecting);
        await WaitFor(states, Status.Disconnected);

        await ConnectWireGuardAndDisconnect(states);
    }

    [Fact]
    public async Task OpenVpnEndsAtTheConfigAndLeavesTheServiceFreeForTheNextConnect()
    {
        using var states = _client.GetConnectionStateStream(new ConnectionStateRequest());

        Assert.Equal("", (await _client.ConnectAsync(Request(VpnProtocol.OpenvpnTcp))).Error);
        // The connect is accepted, but the state ends at NotConnected with reason Error.
        var ended = await WaitFor(states, Status.NotConnected);
        Assert.Equal(ConnectionState.Types.Reason.Error, ended.Reason);

        // The handler let go of OpenVPN: a Lightway connect is taken.
        Assert.Equal("", (await _client.ConnectAsync(Request(VpnProtocol.LightwayTcp))).Error);
        await WaitFor(states, Status.Connected);
        Assert.Equal("", (await _client.DisconnectAsync(new DisconnectRequest())).Error);
        await WaitFor(states, Status.Disconnected);
    }

    private static ConnectRequest Request(VpnProtocol protocol) => new()
    {
        Endpoint = new VpnEndpoint
        {
            Protocol = protocol, Ip = "192.0.2.10", Port = 443, ServerDn = "server", LocationName = "Test Location",
            Credentials = new VpnCredentials { Username = "user", Password = "secret" },
            OpenvpnConfig = "client\ndev tun\nproto tcp\nremote 192.0.2.10 443\n"
        },
        Description = "Test Location",
        Cipher = VpnLightwayCipher.Aes
    };

    private static ConnectRequest WireGuard(string serverKey)
    {
        // Starts from the common request, so Ip, Port and credentials match those of the other
        // protocols.
        var request = Request(VpnProtocol.WireGuard);
        request.Endpoint.WireGuardSettings = new WireGuardSettings
        {
            ClientPrivateKey = Key(1), ClientPublicKey = Key(2), ServerPublicKey = serverKey, Psk = Key(4), InternalIp = "10.49.49.81"
        };
        return request;
    }

    private async Task ConnectWireGuardAndDisconnect(AsyncServerStreamingCall<ConnectionStateReply> states)
    {
        Assert.Equal("", (await _client.ConnectAsync(WireGuard(Key(3)))).Error);
        var connected = await WaitFor(states, Status.Connected);
        // The Connected state names the WireGuard adapter.
        Assert.Equal(BrabeZa.Common.Shared.Adapter.Wg, connected.Adapter);

        Assert.Equal("", (await _client.DisconnectAsync(new DisconnectRequest())).Error);
        await WaitFor(states, Status.Disconnected);
    }

    /// <summary>
    /// Returns 32 bytes all equal to fill, in Base64. Key(3) is 32 bytes of 3 and serves as the
    /// server key, while 1, 2 and 4 fill the client keys and the PSK.
    /// </summary>
    private static string Key(byte fill) => Convert.ToBase64String(Enumerable.Repeat(fill, 32).ToArray());

    private static async Task<ConnectionState> WaitFor(AsyncServerStreamingCall<ConnectionStateReply> states, Status status)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        // Replies with another status are read and dropped, so a later WaitFor on the same stream
        // starts after the one found here.
        while (await states.ResponseStream.MoveNext(timeout.Token))
        {
            if (states.ResponseStream.Current.State.Status == status)
            {
                return states.ResponseStream.Current.State;
            }
        }

        // Reached only when the server closes the stream; a timeout instead cancels the pending
        // MoveNext.
        throw new InvalidOperationException($"The state stream ended before {status}");
    }
}
