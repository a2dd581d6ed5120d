using BrabeZa.AppService.Grpc;
using BrabeZa.UI.CLI.StandIns;
using Xunit;
using Status = BrabeZa.AppService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.CLI.Tests;

/// <summary>
/// Each verb through the CLI's entry point and command processor, against the App Service's gRPC surface.
/// </summary>
public class CliTests : IClassFixture<CliFixture>, IAsyncLifetime
{
    private static readonly Location Paris = new() { Id = 7, Name = "France - Paris" };
    private static readonly Location Lyon = new() { Id = 12, Name = "France - Lyon" };
    private static readonly Location Tokyo = new() { Id = 3, Name = "Japan - Tokyo" };

    private readonly CliFixture _cli;
    private readonly TestAppService _service;

    public CliTests(CliFixture cli)
    {
        _cli = cli;
        _service = cli.Service;
    }

    public Task InitializeAsync()
    {
        if (_service.Root.Continents.Count == 0)
        {
            _service.Root.Continents.Add(new Continent
            {
                Name = "Europe",
                Countries = { new Country { Name = "France", Locations = { Paris, Lyon } } }
            });
            _service.Root.Continents.Add(new Continent
            {
                Name = "Asia",
                Countries = { new Country { Name = "Japan", Locations = { Tokyo } } }
            });
            _service.Smart = Tokyo;
        }

        // The verbs behind activation run with the stand-in activated by the test itself.
        _service.SetActivated(true);
        _service.Reachable = true;
        _service.SetState(Status.NotConnected);
        _service.SetParameter(new Parameter { Protocol = Protocol.Auto });
        _service.SetParameter(new Parameter { NetworkLockEnabled = true });
        _service.SetParameter(new Parameter { EnableLightwayTurbo = false });
        _service.SetParameter(new Parameter { PkfTunnels = 1 });
        _service.SetParameter(new Parameter { UiLaunchOnStartup = false });
        _service.SetParameter(new Parameter { EnableSoldavel = false });
        return Task.CompletedTask;
    }

    public Task DisposeAsync() => Task.CompletedTask;

    [Fact]
    public async Task List_PrintsLocationsByContinentSortedByName()
    {
        var (code, output) = await _cli.Run("list");

        Assert.Equal(0, code);
        var lines = output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
        var europe = lines.IndexOf("Europe:");
        Assert.Equal(string.Format("  {0, -25} {1, 4}", "France - Lyon", 12), lines[europe + 1]);
        Assert.Equal(string.Format("  {0, -25} {1, 4}", "France - Paris", 7), lines[europe + 2]);
        Assert.Equal("Asia:", lines[europe + 3]);
    }

    [Theory]
    [InlineData(new string[0], "Japan - Tokyo")]
    [InlineData(new[] { "7" }, "France - Paris")]
    [InlineData(new[] { "France - Lyon" }, "France - Lyon")]
    public async Task Connect_SmartIdOrName_WaitsForConnected(string[] location, string connectedTo)
    {
        var (code, output) = await _cli.Run(new[] { "connect" }.Concat(location).ToArray());

        Assert.Equal("Connected to " + connectedTo, output.Trim());
        Assert.Equal(0, code);
        Assert.Equal(Status.Connected, _service.CurrentStatus);
    }

    [Fact]
    public async Task Connect_RefusesUnknownLocationAndAnExistingConnection()
    {
        var unknown = await _cli.Run("connect", "Paris");
        Assert.Equal((1, "Invalid location name or id, please use the \"list\" command to view the available locations"),
            (unknown.Code, unknown.Output.Trim()));

        _service.SetState(Status.Connected, Paris);
        var connected = await _cli.Run("connect", "7");
        Assert.Equal((1, "Already connected, please disconnect first"), (connected.Code, connected.Output.Trim()));
    }

    [Fact]
    public async Task Disconnect_WaitsForNotConnected()
    {
        var before = _service.StreamsOpened;
        Assert.Equal((0, "Disconnected"), Trim(await _cli.Run("disconnect")));
        Assert.Equal(before, _service.StreamsOpened);

        _service.SetState(Status.Connected, Paris);

        var (code, output) = await _cli.Run("disconnect");

        Assert.Equal((0, "Disconnected"), (code, output.Trim()));
        Assert.Equal(Status.NotConnected, _service.CurrentStatus);
    }

    [Fact]
    public async Task Status_PrintsStateAndLocation()
    {
        Assert.Equal((0, "Not connected"), Trim(await _cli.Run("status")));

        _service.SetState(Status.Connected, Paris);
        Assert.Equal((0, "Connected to France - Paris"), Trim(await _cli.Run("status")));
    }

    [Fact]
    public async Task Activate_IsRefusedAfterWaitingForTheServiceVerdict()
    {
        _service.SetActivated(false);

        Assert.Equal((1, "Unable to activate, please try again"), Trim(await _cli.Run("activate", "ABCD-1234")));

        // The handler takes the first settled state its stream brings, so the last refusal is cleared first.
        _service.SetActivated(false);
        Assert.Equal((1, "Free trial email seen"), Trim(await _cli.Run("activate", "user@example.com")));
        Assert.Equal((0, "UnrecoverableFailure"), Trim(await _cli.Run("activation_status")));
    }

    [Fact]
    public async Task ActivationStatus_PrintsStateAndReason()
    {
        Assert.Equal((0, "LoggedIn"), Trim(await _cli.Run("activation_status")));
        Assert.Equal((0, "LoggedIn, NoFailure"), Trim(await _cli.Run("activation_status_reason")));
    }

    [Fact]
    public async Task VerbsOtherThanActivate_OpenNoEventStreams()
    {
        var before = _service.StreamsOpened;

        await _cli.Run("status");

        Assert.Equal(before, _service.StreamsOpened);
    }

    [Fact]
    public async Task Logout_SignsOut()
    {
        Assert.Equal((0, "Signed out"), Trim(await _cli.Run("logout")));
        Assert.Equal((0, "NotActivated"), Trim(await _cli.Run("activation_status")));
    }

    [Fact]
    public async Task Diagnostics_PrintsTheServiceMessage()
    {
        var (code, output) = await _cli.Run("diagnostics");

        Assert.Equal(0, code);
        Assert.Contains("Activation: LoggedIn", output);
    }

    [Fact]
    public async Task Preferences_PrintsEveryParameterAsJson()
    {
        var (code, output) = await _cli.Run("preferences");

        Assert.Equal(0, code);
        var json = Newtonsoft.Json.Linq.JObject.Parse(output);
        Assert.Equal(1, (int)json["PkfTunnels"]);
        Assert.True((bool)json["NetworkLockEnabled"]);
        Assert.Equal(6, json.Count);
    }

    [Fact]
    public async Task Protocol_ReportsSetsAndRefuses()
    {
        Assert.Equal((0, "Preferred Protocol is Auto"), Trim(await _cli.Run("protocol")));
        Assert.Equal((0, "Preferred Protocol is LightwayUdp"), Trim(await _cli.Run("protocol", "Lightway_UDP")));
        Assert.Equal(0, (await _cli.Run("protocol", "tcp")).Code);
        Assert.Equal((1, "Invalid protocol: ipsec"), Trim(await _cli.Run("protocol", "ipsec")));

        _service.SetState(Status.Connected, Paris);
        Assert.Equal((1, "Please disconnect first"), Trim(await _cli.Run("protocol", "auto")));
        Assert.Equal(Protocol.OpenVpnTcp, _service.GetParameter(Parameter.ParameterOneofCase.Protocol).Protocol);
    }

    [Fact]
    public async Task NetworkLock_ReportsSetsAndRefuses()
    {
        Assert.Equal((0, "Network Lock is Enabled"), Trim(await _cli.Run("network_lock")));
        Assert.Equal((0, "Network Lock is Disabled"), Trim(await _cli.Run("network_lock", "OFF")));
        Assert.Equal((1, "Invalid value: maybe"), Trim(await _cli.Run("network_lock", "maybe")));

        _service.SetState(Status.Connecting, Paris);
        Assert.Equal((1, "Please disconnect first"), Trim(await _cli.Run("network_lock", "on")));
    }

    [Fact]
    public async Task LaunchOnStartup_WritesTheRunEntryAndThePreference()
    {
        var runFile = UserRunFileStorage.File.ToString();

        Assert.Equal((0, "Launch on startup is Enabled"), Trim(await _cli.Run("launch_on_startup", "true")));
        Assert.Contains("brabeza-ui", File.ReadAllText(runFile));

        Assert.Equal((0, "Launch on startup is Disabled"), Trim(await _cli.Run("launch_on_startup")));
        Assert.DoesNotContain("BrabeZa", File.ReadAllText(runFile));
        Assert.False(_service.GetParameter(Parameter.ParameterOneofCase.UiLaunchOnStartup).UiLaunchOnStartup);
    }

    [Fact]
    public async Task SetAnalytics_SetsTheParameterSilently()
    {
        Assert.Equal((0, ""), Trim(await _cli.Run("set_analytics", "true")));
        Assert.True(_service.GetParameter(Parameter.ParameterOneofCase.EnableSoldavel).EnableSoldavel);
    }

    [Fact]
    public async Task LightwayTurbo_WithNoValueReports_AndSetsOnlyForLightwayProtocols()
    {
        var report = await _cli.Run("set_lightway_turbo");
        Assert.Equal(0, report.Code);
        Assert.Equal("Lightway Turbo is Disabled\nProtocol is Auto\nNumber of Turbo tunnels is 1", report.Output.Trim().Replace("\r", ""));

        Assert.StartsWith("Lightway Turbo is Enabled", Trim(await _cli.Run("set_lightway_turbo", "on")).Output);
        Assert.Equal((1, "Invalid value: sometimes."), Trim(await _cli.Run("set_lightway_turbo", "sometimes")));

        _service.SetParameter(new Parameter { Protocol = Protocol.WireGuard });
        Assert.Equal((1, "Protocol needs to be auto or lightwayudp to modify lightway turbo."),
            Trim(await _cli.Run("set_lightway_turbo", "off")));
    }

    [Fact]
    public async Task TurboTunnelCount_AcceptsOneOrTwoWhenNotConnected()
    {
        Assert.Equal((0, "Number of Turbo tunnels is 2"), Trim(await _cli.Run("turbo_tunnel_count", "2")));
        Assert.Equal((1, "Invalid value: 3. Pkf tunnels must be 1 or 2"), Trim(await _cli.Run("turbo_tunnel_count", "3")));

        _service.SetState(Status.Connected, Paris);
        Assert.Equal((1, "Please disconnect first"), Trim(await _cli.Run("turbo_tunnel_count")));
    }

    [Fact]
    public async Task HelpAndVersion()
    {
        var help = await _cli.Run("--help");
        Assert.Equal(0, help.Code);
        foreach (var verb in new[] { "list", "connect", "activate", "activation_status_reason", "preferences", "launch_on_startup",
                     "set_analytics", "set_lightway_turbo", "turbo_tunnel_count" })
            Assert.Contains(verb, help.Output);

        var version = await _cli.Run("--version");
        Assert.Equal(0, version.Code);
        Assert.Matches(@"^\d+\.\d+", version.Output.Trim());
    }

    [Theory]
    [InlineData("teleport")]
    [InlineData("turbo_tunnel_count", "two")]
    [InlineData("activate")]
    [InlineData("status", "now")]
    public async Task ArgumentRules_RejectWhatTheVerbsDoNotTake(params string[] args)
    {
        var before = _service.CurrentStatus;

        var (code, _) = await _cli.Run(args);

        Assert.Equal(1, code);
        Assert.Equal(before, _service.CurrentStatus);
    }

    private static (int Code, string Output) Trim((int Code, string Output) result) => (result.Code, result.Output.Trim());
}
