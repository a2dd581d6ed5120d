/*
 * Runs CLI verbs through Cli.Run, which returns the exit code and only that run's own console
 * output, and checks the App Service's state over its gRPC client. The service is shared by the
 * whole collection, so tests first set what they rely on (activation, disconnection, protocol
 * auto), and some put it back at the end. Outputs are trimmed before comparing, and in these tests
 * every refused verb exits with 1.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.AppService.Tests;
using BrabeZa.UI.CLI.StandIns;
using Xunit;
using Status = BrabeZa.AppService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.CLI.Tests;

/// <summary>
/// Each verb through the CLI's entry point and command processor, against the App Service as its fixture starts it;
/// the verbs behind activation run with the native-library stand-in activated by the test's own call.
/// </summary>
[Collection(AppServiceCollection.Name)]
public class CliTests
{
    private readonly AppServiceFixture _fixture;

    public CliTests(AppServiceFixture fixture)
    {
        _fixture = fixture;
    }

    /// <summary>
    /// Asks the service afresh on each read, so values from before and after a run can be compared.
    /// </summary>
    private Status CurrentStatus => _fixture.Client.GetConnectionState(new ConnectionStateRequest()).State.Status;

    /// <summary>
    /// Requests a single parameter by name; Single fails unless exactly one comes back.
    /// </summary>
    private Parameter GetParameter(ParameterName name) =>
        _fixture.Client.GetParameters(new GetParametersRequest { Parameters = { name } }).Parameters.Single();

    [Fact]
    public async Task NotActivated_ListAndConnectAskToTryAgain()
    {
        _fixture.ActivateForTest();
        Assert.Equal((0, "Signed out"), Trim(await Cli.Run("logout")));
        Assert.Equal((0, "NotActivated"), Trim(await Cli.Run("activation_status")));

        var list = await Cli.Run("list");
        Assert.Equal(1, list.Code);
        // EndsWith allows other output before the message; only its last part is fixed.
        Assert.EndsWith("Unable to get list of locations: please try again", list.Output.Trim());
        Assert.Equal((1, "Unable to connect, please try again"), Trim(await Cli.Run("connect", "Germany - Berlin")));
    }

    [Fact]
    public async Task List_PrintsLocationsByContinentSortedByName()
    {
        _fixture.ActivateForTest();

        var (code, output) = await Cli.Run("list");

        Assert.Equal(0, code);
        // Lines are split on '\n', with '\r' stripped and blank lines dropped. The two lines after
        // "Europe:" must be Berlin, then Frankfurt. Each is two spaces, the name left-aligned in
        // 25 columns, a space, and the id right-aligned in 4. For example, "Germany - Berlin" (16
        // characters) is padded with 9 spaces, then followed by a space and "  11".
        var lines = output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
        var europe = lines.IndexOf("Europe:");
        Assert.Equal(string.Format("  {0, -25} {1, 4}", "Germany - Berlin", 11), lines[europe + 1]);
        Assert.Equal(string.Format("  {0, -25} {1, 4}", "Germany - Frankfurt", 12), lines[europe + 2]);
    }

    [Fact]
    public async Task Connect_WaitsForConnected_RefusesWhileConnected_AndDisconnectWaitsForNotConnected()
    {
        _fixture.ActivateForTest();
        // Disconnecting first makes the connect below start from not connected, whatever the
        // previous test left.
        Assert.Equal((0, "Disconnected"), Trim(await Cli.Run("disconnect")));
        Assert.Equal((1, "Invalid location name or id, please use the \"list\" command to view the available locations"),
            Trim(await Cli.Run("connect", "Berlin")));

        Assert.Equal((0, "Connected to Germany - Berlin"), Trim(await Cli.Run("connect", "Germany - Berlin")));
        Assert.Equal(Status.Connected, CurrentStatus);
        Assert.Equal((0, "Connected to Germany - Berlin"), Trim(await Cli.Run("status")));
        Assert.Equal((1, "Already connected, please disconnect first"), Trim(await Cli.Run("connect", "12")));
        // Changing the protocol is refused too while connected.
        Assert.Equal((1, "Please disconnect first"), Trim(await Cli.Run("protocol", "tcp")));

        Assert.Equal((0, "Disconnected"), Trim(await Cli.Run("disconnect")));
        Assert.Equal(Status.NotConnected, CurrentStatus);
        Assert.Equal((0, "Not connected"), Trim(await Cli.Run("status")));
    }

    [Fact]
    public async Task Activate_IsRefusedAfterWaitingForTheServiceVerdict()
    {
        // The refusal (not activated, network error) is no state the handler waits for: both runs end at its timeout.
        var code = Cli.Run("activate", "ABCD-1234");
        // Both runs start before either is awaited, so their waits overlap instead of adding up.
        var freeTrial = Cli.Run("activate", "user@example.com");

        Assert.Equal((1, "Unable to activate, please try again"), Trim(await code));
        Assert.Equal((1, "Error activating free trial"), Trim(await freeTrial));
        // After both refusals the service reports the state together with its reason.
        Assert.Equal((0, "NotActivated, NetworkError"), Trim(await Cli.Run("activation_status_reason")));
    }

    [Fact]
    public async Task ActivationStatus_PrintsStateAndReason()
    {
        _fixture.ActivateForTest();
        Assert.Equal((0, "Activated"), Trim(await Cli.Run("activation_status")));
        Assert.Equal((0, "Activated, Success"), Trim(await Cli.Run("activation_status_reason")));
    }

    [Fact]
    public async Task Diagnostics_PrintsTheServiceMessage()
    {
        var (code, output) = await Cli.Run("diagnostics");

        Assert.Equal(0, code);
        Assert.Contains("activation_state:", output);
    }

    [Fact]
    public async Task Preferences_PrintsEveryParameterAsJson()
    {
        var (code, output) = await Cli.Run("preferences");

        Assert.Equal(0, code);
        var json = Newtonsoft.Json.Linq.JObject.Parse(output);
        // The JSON keys are the parameter names, and each value must equal the one the service
        // holds.
        Assert.Equal(GetParameter(ParameterName.PkfTunnels).PkfTunnels, (int)json["PkfTunnels"]);
        Assert.Equal(GetParameter(ParameterName.NetworkLockEnabled).NetworkLockEnabled, (bool)json["NetworkLockEnabled"]);
    }

    [Fact]
    public async Task Protocol_ReportsSetsAndRefuses()
    {
        // The protocol name is matched loosely, "Lightway_UDP" giving LightwayUdp, and setting
        // prints the same line as reporting.
        Assert.Equal((0, "Preferred Protocol is LightwayUdp"), Trim(await Cli.Run("protocol", "Lightway_UDP")));
        Assert.Equal((0, "Preferred Protocol is LightwayUdp"), Trim(await Cli.Run("protocol")));
        Assert.Equal(0, (await Cli.Run("protocol", "tcp")).Code);
        Assert.Equal(Protocol.OpenVpnTcp, GetParameter(ParameterName.Protocol).Protocol);
        Assert.Equal((1, "Invalid protocol: ipsec"), Trim(await Cli.Run("protocol", "ipsec")));
        // Ends on auto, the protocol the turbo test needs.
        Assert.Equal((0, "Preferred Protocol is Auto"), Trim(await Cli.Run("protocol", "auto")));
    }

    [Fact]
    public async Task NetworkLock_ReportsSetsAndRefuses()
    {
        Assert.Equal((0, "Network Lock is Disabled"), Trim(await Cli.Run("network_lock", "OFF")));
        Assert.Equal((0, "Network Lock is Disabled"), Trim(await Cli.Run("network_lock")));
        Assert.False(GetParameter(ParameterName.NetworkLockEnabled).NetworkLockEnabled);
        Assert.Equal((1, "Invalid value: maybe"), Trim(await Cli.Run("network_lock", "maybe")));
    }

    [Fact]
    public async Task LaunchOnStartup_WritesTheRunEntryAndThePreference()
    {
        var runFile = UserRunFileStorage.File.ToString();

        Assert.Equal((0, "Launch on startup is Enabled"), Trim(await Cli.Run("launch_on_startup", "true")));
        Assert.Contains("brabeza-ui", File.ReadAllText(runFile));

        // Without a value, launch_on_startup disables, unlike protocol and network_lock, which
        // report; both the run entry and the parameter are cleared.
        Assert.Equal((0, "Launch on startup is Disabled"), Trim(await Cli.Run("launch_on_startup")));
        Assert.DoesNotContain("BrabeZa", File.ReadAllText(runFile));
        Assert.False(GetParameter(ParameterName.UiLaunchOnStartup).UiLaunchOnStartup);
    }

    [Fact]
    public async Task SetAnalytics_SetsTheParameterSilently()
    {
        // Setting analytics prints nothing and exits with 0.
        Assert.Equal((0, ""), Trim(await Cli.Run("set_analytics", "true")));
        Assert.True(GetParameter(ParameterName.EnableSoldavel).EnableSoldavel);
    }

    [Fact]
    public async Task LightwayTurbo_WithNoValueReports_AndSetsOnlyForLightwayProtocols()
    {
        // Turbo can be changed only with protocol auto or LightwayUdp, so auto is set first.
        await Cli.Run("protocol", "auto");
        Assert.StartsWith("Lightway Turbo is Enabled", Trim(await Cli.Run("set_lightway_turbo", "on")).Output);
        var report = await Cli.Run("set_lightway_turbo");
        Assert.Equal(0, report.Code);
        // With no value the verb reports three lines; '\r' is removed so the check holds with
        // either line ending.
        Assert.Equal($"Lightway Turbo is Enabled\nProtocol is Auto\nNumber of Turbo tunnels is {GetParameter(ParameterName.PkfTunnels).PkfTunnels}",
            report.Output.Trim().Replace("\r", ""));
        Assert.Equal((1, "Invalid value: sometimes."), Trim(await Cli.Run("set_lightway_turbo", "sometimes")));

        // With WireGuard, any turbo change is refused; auto is restored afterwards for the other
        // tests.
        await Cli.Run("protocol", "wireguard");
        Assert.Equal((1, "Protocol needs to be auto or lightwayudp to modify lightway turbo."),
            Trim(await Cli.Run("set_lightway_turbo", "off")));
        await Cli.Run("protocol", "auto");
    }

    [Fact]
    public async Task TurboTunnelCount_AcceptsOneOrTwo()
    {
        Assert.Equal((0, "Number of Turbo tunnels is 2"), Trim(await Cli.Run("turbo_tunnel_count", "2")));
        // A count of 3 is refused, and the earlier 2 stays.
        Assert.Equal((1, "Invalid value: 3. Pkf tunnels must be 1 or 2"), Trim(await Cli.Run("turbo_tunnel_count", "3")));
        Assert.Equal(2, GetParameter(ParameterName.PkfTunnels).PkfTunnels);
    }

    [Fact]
    public async Task HelpAndVersion()
    {
        var help = await Cli.Run("--help");
        Assert.Equal(0, help.Code);
        foreach (var verb in new[] { "list", "connect", "activate", "activation_status_reason", "preferences", "launch_on_startup",
                     "set_analytics", "set_lightway_turbo", "turbo_tunnel_count" })
            Assert.Contains(verb, help.Output);

        var version = await Cli.Run("--version");
        Assert.Equal(0, version.Code);
        // The version must begin with two dot-separated numbers.
        Assert.Matches(@"^\d+\.\d+", version.Output.Trim());
    }

    [Theory]
    [InlineData("teleport")]
    [InlineData("turbo_tunnel_count", "two")]
    [InlineData("activate")]
    [InlineData("status", "now")]
    public async Task ArgumentRules_RejectWhatTheVerbsDoNotTake(params string[] args)
    {
        // Each argument set is invalid: an unknown verb, a non-numeric count, activate without a
        // key, and status with an extra value. The connection status before and after must match.
        var before = CurrentStatus;

        var (code, _) = await Cli.Run(args);

        Assert.Equal(1, code);
        Assert.Equal(before, CurrentStatus);
    }

    /// <summary>
    /// Only the output is trimmed; the exit code passes through unchanged.
    /// </summary>
    private static (int Code, string Output) Trim((int Code, string Output) result) => (result.Code, result.Output.Trim());
}
