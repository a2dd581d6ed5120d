/*
 * Tests the App Service rules without a running service. ParameterService lays stored settings
 * over DefaultParametersProvider. EngineConverter turns a quoted legacy JSON preferences string
 * into parameters. VpnConnectionStateManager folds VPN service statuses into client statuses, and
 * VpnReconnectionManager decides when to call Restart and with which reason and details. Each test
 * wires real rule objects to null loggers and to the small classes nested at the bottom, which
 * either raise events on demand or record what they were handed. Because state moves only when a
 * test calls SetState, Raise, Wake or Change, the order of those calls is the scenario itself.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Services.Migration.Engine;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging.Abstractions;
using Xc.Soldavel;
using Xunit;
using Protocol = BrabeZa.AppService.Grpc.Protocol;
using VpnConnectionState = BrabeZa.VpnService.Grpc.ConnectionState;
using VpnConnectionStateReply = BrabeZa.VpnService.Grpc.ConnectionStateReply;

namespace BrabeZa.AppService.Tests;

/// <summary>
/// The rules the jobs rest on: settings over their defaults, the connection state machine between the VPN
/// service's states and the UI's, and the reasons a dropped tunnel is reconnected with.
/// </summary>
public class RulesTests
{
    [Fact]
    public void StoredSettingsWinOverDefaultsAndASetKeepsTheOthers()
    {
        // Storage holds a single Protocol parameter, so any other parameter the service returns
        // has to come from the defaults provider.
        var storage = new MemoryStorage { Value = new[] { new Parameter { Protocol = Protocol.OpenvpnTcp } } };
        var defaults = new DefaultParametersProvider(new BuildConfigurationHelper());
        var service = new ParameterService(NullLogger<ParameterService>.Instance, storage, defaults);

        Assert.Equal(Protocol.OpenvpnTcp, service.GetParameter(ParameterName.Protocol).Protocol);
        // The expected logging value is read from the same defaults provider rather than written
        // into the test, so the assertion holds whatever the build configuration's default is.
        var defaultLogging = defaults.Parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.EnableLogging).EnableLogging;
        Assert.Equal(defaultLogging, service.GetParameter(ParameterName.EnableLogging).EnableLogging);

        // Only EnableLogging is set, and to the opposite of its default, so the write can be told
        // apart from the default in storage.
        service.SetParameters(new[] { new Parameter { EnableLogging = !defaultLogging } });

        // The stored Protocol must survive a set that did not mention it, so SetParameters saves
        // the merged set and not just the changed parameter.
        Assert.Equal(Protocol.OpenvpnTcp, storage.Value.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.Protocol).Protocol);
        Assert.Equal(!defaultLogging, storage.Value.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.EnableLogging).EnableLogging);
        // The store ends with exactly as many entries as the defaults define: a full set, with
        // neither the untouched defaults dropped nor the stored Protocol added twice.
        Assert.Equal(defaults.Parameters.Count, storage.Value.Count());
    }

    [Fact]
    public void AnOldEngineFileWithSplitTunnelingDisabledMigratesWithSplitTunnelingOff()
    {
        var converter = new EngineConverter();
        // Serializing twice wraps the JSON text in a JSON string literal with escaped quotes, so
        // {"SplitTunneling":...} reaches GetPreferences as "{\"SplitTunneling\":...}".
        var json = System.Text.Json.JsonSerializer.Serialize(System.Text.Json.JsonSerializer.Serialize(
            new { SplitTunneling = new { mode = "disabled" } }));

        // Migration runs in two stages: GetPreferences parses the legacy text, and GetParameters
        // maps the result to Parameter values.
        var parameters = converter.GetParameters(converter.GetPreferences(json));

        Assert.Equal(SplitTunnelMode.Disabled,
            parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.SplitTunnelMode).SplitTunnelMode);
    }

    [Fact]
    public void AnOldEngineFileThatKeepsItsAppsOffTheVpnMigratesToTheModeWhereTheyBypassIt()
    {
        var converter = new EngineConverter();
        // The mode is "internet" and one application is listed under no_vpn, which the asserts
        // below expect to end up in the new split-tunnel settings.
        var json = System.Text.Json.JsonSerializer.Serialize(System.Text.Json.JsonSerializer.Serialize(
            new { SplitTunneling = new { mode = "internet", no_vpn = new[] { new { name = "App", path = @"C:\App.exe" } } } }));

        // The sequence is materialised once because two separate Single queries read it.
        var parameters = converter.GetParameters(converter.GetPreferences(json)).ToList();

        Assert.Equal(SplitTunnelMode.Internet,
            parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.SplitTunnelMode).SplitTunnelMode);
        // The path listed under no_vpn comes back as the single entry of InternetApplications.
        Assert.Equal(@"C:\App.exe", parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.SplitTunnelApplications)
            .SplitTunnelApplications.InternetApplications.Single().ApplicationPath);
    }

    [Fact]
    public void ConnectingHidesEndpointCyclingAndAManualDisconnectEndsNotConnected()
    {
        var sink = new FakeVpnEventSink();
        // Every client status raised by the manager is appended in order, so the final assert
        // checks both which statuses surfaced and their sequence.
        var states = new List<ConnectionState.Types.Status>();
        var manager = new VpnConnectionStateManager(NullLogger<VpnConnectionStateManager>.Instance, sink);
        manager.AppServiceStateChanged += s => states.Add(s.Status);

        // The manager is told a connection was requested before any VPN status arrives; the VPN
        // statuses below are then read against that request.
        manager.SetState(ManagerState.StartingConnection);
        sink.Raise(VpnConnectionState.Types.Status.Connecting);
        // This Disconnected falls between Connecting and Connected while the request is still
        // open, and the expected list at the end shows it never reaches the client.
        sink.Raise(VpnConnectionState.Types.Status.Disconnected);
        sink.Raise(VpnConnectionState.Types.Status.Connected, adapter: BrabeZa.Common.Shared.Adapter.Pkf);
        Assert.Equal(ManagerState.Connected, manager.GetManagerState());
        // The client's view tells a tunnel through the PKF adapter (Lightway Turbo) by the adapter the VPN service reports.
        Assert.Equal(BrabeZa.Common.Shared.Adapter.Pkf, manager.LatestUiConnectionState.Adapter);

        // A manual disconnect is announced first, so the following Disconnected ends the session
        // as NotConnected instead of being treated as a dropped tunnel.
        manager.SetState(ManagerState.BeginManualDisconnecting);
        sink.Raise(VpnConnectionState.Types.Status.Disconnecting);
        sink.Raise(VpnConnectionState.Types.Status.Disconnected);

        Assert.Equal(ManagerState.NotConnected, manager.GetManagerState());
        // Exactly four client statuses in this order: the hidden Disconnected adds nothing, and
        // each VPN status that is shown yields one entry.
        Assert.Equal(new[] { ConnectionState.Types.Status.Connecting, ConnectionState.Types.Status.Connected,
            ConnectionState.Types.Status.Disconnecting, ConnectionState.Types.Status.NotConnected }, states);
    }

    [Theory]
    [InlineData(VpnConnectionState.Types.Reason.Error, DisconnectReason.OtherError)]
    [InlineData(VpnConnectionState.Types.Reason.ServerGoodbye, DisconnectReason.KapeExpired)]
    public void ATunnelErrorWhileConnectedReconnectsWithTheMappedReason(VpnConnectionState.Types.Reason vpnReason, DisconnectReason expected)
    {
        var sink = new FakeVpnEventSink();
        var stateManager = new VpnConnectionStateManager(NullLogger<VpnConnectionStateManager>.Instance, sink);
        var connectionManager = new FakeConnectionManager();
        // The reachability argument is null here; this test raises no system wake or network
        // change, so only VPN state events drive it.
        var reconnection = new VpnReconnectionManager(sink, new FakeSystemEvents(), null, new FakeNetworkChanges(), stateManager,
            new VpnReconnectionReasonMapping(), NullLogger<VpnReconnectionManager>.Instance);
        // Start hands over the connection manager whose Restart calls are recorded in Restarts.
        reconnection.Start(connectionManager);
        stateManager.SetState(ManagerState.StartingConnection);
        // The tunnel reaches Connected first, so the next Disconnected is a drop of a live tunnel
        // rather than a failed attempt.
        sink.Raise(VpnConnectionState.Types.Status.Connected);

        sink.Raise(VpnConnectionState.Types.Status.Disconnected, vpnReason);

        if (vpnReason == VpnConnectionState.Types.Reason.Error)
        {
            // An Error drop causes exactly one Restart, with OtherError and empty details, and the
            // state manager is left in Reconnecting.
            Assert.Equal((DisconnectReason.OtherError, string.Empty), Assert.Single(connectionManager.Restarts));
            Assert.Equal(ManagerState.Reconnecting, stateManager.GetManagerState());
        }
        else
        {
            // Only an error reconnects; the mapping still names the reason a goodbye ends with.
            Assert.Empty(connectionManager.Restarts);
            // The mapping is called directly on a Disconnected state carrying the same reason,
            // because for ServerGoodbye no Restart is recorded to read the reason from.
            var state = new VpnConnectionState { Status = VpnConnectionState.Types.Status.Disconnected, Reason = vpnReason };
            Assert.Equal(expected, new VpnReconnectionReasonMapping().GetReconnectReasonAndDetails(state).disconnectReason);
        }
    }

    [Fact]
    public void AWakeReconnectsAConnectedTunnelAndANetworkChangeOnlyAnOpenVpnOne()
    {
        var sink = new FakeVpnEventSink();
        var systemEvents = new FakeSystemEvents();
        var networkChanges = new FakeNetworkChanges();
        var stateManager = new VpnConnectionStateManager(NullLogger<VpnConnectionStateManager>.Instance, sink);
        var connectionManager = new FakeConnectionManager();
        var reconnection = new VpnReconnectionManager(sink, systemEvents, new FakeReachability(), networkChanges, stateManager,
            new VpnReconnectionReasonMapping(), NullLogger<VpnReconnectionManager>.Instance);
        reconnection.Start(connectionManager);
        // The VPN service reports its state as soon as the App Service subscribes.
        sink.Raise(VpnConnectionState.Types.Status.Disconnected);

        // A wake while the last VPN status is Disconnected triggers no restart.
        systemEvents.Wake();
        Assert.Empty(connectionManager.Restarts);

        stateManager.SetState(ManagerState.StartingConnection);
        sink.Raise(VpnConnectionState.Types.Status.Connected);
        systemEvents.Wake();
        // Once connected, a wake restarts exactly once, with NetworkChanged and the details
        // "System wake".
        Assert.Equal((DisconnectReason.NetworkChanged, "System wake"), Assert.Single(connectionManager.Restarts));

        // The reconnection manager is told the tunnel's protocol. With HeliumUdp, the network
        // change below adds no restart, so the count stays at one.
        reconnection.Connected(Xc.VpnProtocol.HeliumUdp);
        networkChanges.Change("wifi-2");
        Assert.Single(connectionManager.Restarts);

        reconnection.Connected(Xc.VpnProtocol.OpenVpnUdp);
        // With OpenVpnUdp, an empty network id still adds no restart; only the named network
        // "wifi-3" does.
        networkChanges.Change(string.Empty);
        Assert.Single(connectionManager.Restarts);
        networkChanges.Change("wifi-3");
        // The second restart carries NetworkChanged with the details "Network change" and leaves
        // the state manager in Reconnecting.
        Assert.Equal((DisconnectReason.NetworkChanged, "Network change"), connectionManager.Restarts.Last());
        Assert.Equal(ManagerState.Reconnecting, stateManager.GetManagerState());
    }

    /// <summary>
    /// Keeps the parameters in memory. Load returns whatever Value holds, and the test reads Value
    /// directly to see what was saved.
    /// </summary>
    private sealed class MemoryStorage : IStorage<IEnumerable<Parameter>>
    {
        public IEnumerable<Parameter> Value { get; set; }

        public IEnumerable<Parameter> Load() => Value;

        /// <summary>
        /// ToArray materialises the enumerable that was passed in, so the assertions can enumerate
        /// Value several times.
        /// </summary>
        public void Save(IEnumerable<Parameter> value) => Value = value.ToArray();
    }

    /// <summary>
    /// Start does nothing, so VPN states reach subscribers only when a test calls Raise; the
    /// diagnostics and availability events are never raised.
    /// </summary>
    private sealed class FakeVpnEventSink : BrabeZa.VpnService.Grpc.IVpnServiceEventSink
    {
        public event Action<VpnConnectionStateReply> VpnConnectionStateChanged;
        public event Action<BrabeZa.VpnService.Grpc.DiagnosticsReply> NewDiagnosticsMessage;
        public event Action<bool> ServiceAvailableChanged;

        public void Start()
        {
        }

        /// <summary>
        /// Each call sends one state whose reason defaults to Success and whose adapter defaults to
        /// the enum's default value, so callers name only what a scenario needs.
        /// </summary>
        public void Raise(VpnConnectionState.Types.Status status, VpnConnectionState.Types.Reason reason = VpnConnectionState.Types.Reason.Success,
            BrabeZa.Common.Shared.Adapter adapter = default) =>
            VpnConnectionStateChanged?.Invoke(new VpnConnectionStateReply { State = new VpnConnectionState { Status = status, Reason = reason, Adapter = adapter } });
    }

    private sealed class FakeConnectionManager : IVpnConnectionManager
    {
        /// <summary>
        /// Each Restart call is appended as its reason and details pair in call order; Connect,
        /// RetryConnect and Disconnect return empty replies and are not recorded.
        /// </summary>
        public List<(DisconnectReason, string)> Restarts { get; } = new();

        public ConnectReply Connect(ConnectRequest request) => new();
        public ConnectReply RetryConnect(ConnectRequest request) => new();
        public DisconnectReply Disconnect(DisconnectRequest request) => new();

        public ConnectReply Restart(DisconnectReason restartReason, string reasonDetails)
        {
            Restarts.Add((restartReason, reasonDetails));
            return new ConnectReply();
        }

        public void Dispose()
        {
        }
    }

    private sealed class FakeSystemEvents : ISystemEventSource
    {
        public event Action SystemWake;

        /// <summary>
        /// SystemWake is invoked synchronously, so the subscriber's reaction has finished by the
        /// time Wake returns.
        /// </summary>
        public void Wake() => SystemWake?.Invoke();
    }

    private sealed class FakeNetworkChanges : INetworkChangeUpdateService
    {
        public event Action<GetNetworkChangeUpdateReply> NetworkChanged;

        /// <summary>
        /// Each call raises one update that carries only the given network id.
        /// </summary>
        public void Change(string networkId) =>
            NetworkChanged?.Invoke(new GetNetworkChangeUpdateReply { NetworkInfo = new NetworkInfo { NetworkId = networkId } });
    }

    /// <summary>
    /// Always reports Connected, never raises its event, and returns from WaitForInternetConnection
    /// at once, so no wait blocks a test.
    /// </summary>
    private sealed class FakeReachability : IInternetReachabilityService
    {
        public event Action<BrabeZa.AppService.Grpc.GetInternetReachabilityReply> InternetReachabilityChanged;

        public AppInternetConnectivityState InternetConnectivityState => AppInternetConnectivityState.Connected;

        public void WaitForInternetConnection(CancellationToken cancellationToken)
        {
        }

        public void Dispose()
        {
        }
    }
}
