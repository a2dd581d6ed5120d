using BrabeZa.AppService.Grpc;
using Newtonsoft.Json.Linq;
using Xunit;
using Status = BrabeZa.AppService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.BrowserHelper.Tests;

/// <summary>
/// Each command of the extension, sent as a length-prefixed JSON frame to the helper's own host, answered through its
/// command listener from what <see cref="TestAppService"/> holds.
/// </summary>
public class HelperTests : IClassFixture<HelperFixture>
{
    private readonly HelperFixture _fixture;
    private TestAppService Service => _fixture.Service;
    private Helper Browser => _fixture.Browser;

    public HelperTests(HelperFixture fixture)
    {
        _fixture = fixture;
    }

    private async Task<JObject> Command(string method, string name, object parameters = null)
    {
        var command = new JObject { ["method"] = method };
        if (parameters != null) command["params"] = JObject.FromObject(parameters);
        await Browser.Send(command.ToString(Newtonsoft.Json.Formatting.None));
        return await Browser.Reply(name);
    }

    [Fact]
    public void Handshake_IsSentFirst()
    {
        var handshake = _fixture.Handshake;
        Assert.True((bool)handshake["connected"]);
        Assert.Equal("WIN", (string)handshake["platform"]);
        Assert.Equal(2, (int)handshake["browser_helper_protocol"]);
    }

    [Fact]
    public async Task GetStatus_CombinesStateLocationSubscriptionAndLatestApp()
    {
        var reply = await Command("GetStatus", "status");
        var data = reply["data"];
        Assert.Equal("method", (string)reply["type"]);
        Assert.Contains((string)data["info"]["state"], new[] { "ready", "connected", "connecting" });
        Assert.Equal("12.1.0", (string)data["app"]["latest_version"]);
        Assert.Equal("https://account.example/renew", (string)data["info"]["website_url"]);
        Assert.Equal("active", (string)data["subscription"]["status"]);
        Assert.Equal("pay_pal", (string)data["subscription"]["payment_method"]);
        Assert.Equal("4711", (string)data["subscription"]["subscription_id"]);
        Assert.NotNull(data["info"]["selected_location"]["name"]);
    }

    [Fact]
    public async Task GetLocations_ListsRegularAndDedicatedIpLocations()
    {
        var data = (await Command("GetLocations", "locations"))["data"];
        var locations = (JArray)data["locations"];
        var berlin = locations.Single(l => (ulong)l["id"] == 12);
        Assert.Equal("Europe", (string)berlin["region"]);
        Assert.Equal("Germany", (string)berlin["country"]);
        Assert.Equal("DE", (string)berlin["country_code"]);
        Assert.Equal("lightway_udp", (string)berlin["protocols"]);
        var dip = locations.Single(l => (bool)l["is_dip"]);
        Assert.Equal("Germany", (string)dip["country"]);
        Assert.Equal("10.1.2.3", (string)dip["ip"]);
        Assert.Equal(new ulong[] { 21 }, data["recommended_location_ids"].Values<ulong>());
        Assert.Equal(new ulong[] { 21 }, data["recent_locations_ids"].Values<ulong>());
        Assert.Equal(11UL, (ulong)data["smart_location_id"]);
    }

    [Fact]
    public async Task SelectLocation_SetsTheCountryOfALocationAndPushesTheEvent()
    {
        var reply = await Command("SelectLocation", "SelectLocation", new { id = "21", is_country = true });
        Assert.True((bool)reply["data"]["status"]);
        Assert.Equal("us", Service.Current.Value.Place.Country.Id);
        await Browser.Event("SelectedLocationChanged", d => (bool)d["is_country"] && (string)d["name"] == "United States");

        reply = await Command("SelectLocation", "SelectLocation", new { id = "21" });
        Assert.True((bool)reply["data"]["status"]);
        await Browser.Event("SelectedLocationChanged", d => (string)d["name"] == "New York" && (string)d["country"] == "United States");
    }

    [Fact]
    public async Task GetPreferences_ReportsTheProtocol()
    {
        var reply = await Command("GetPreferences", "preferences");
        Assert.Equal("lightway_udp", (string)reply["data"]["preferred_protocol"]);
    }

    [Fact]
    public async Task ResetState_Disconnects()
    {
        Service.SetState(Status.Connected);
        var reply = await Command("ResetState", "ResetState");
        Assert.True((bool)reply["data"]["status"]);
        Assert.Equal(Status.NotConnected, Service.Connection.Value.State.Status);
    }

    [Fact]
    public async Task Connect_ToALocationOrACountryAndPushesTheStateChange()
    {
        var reply = await Command("Connect", "Connect", new { id = "12" });
        Assert.True((bool)reply["data"]["status"]);
        Assert.Equal(12u, Service.LastConnect.Place.Location.Id);
        await Browser.Event("ServiceStateChanged", d => (string)d["newstate"] == "connected");

        reply = await Command("Connect", "Connect", new { country_code = "de" });
        Assert.True((bool)reply["data"]["status"]);
        Assert.Equal("de", Service.LastConnect.Place.Country.Id);
    }

    [Fact]
    public async Task Connect_RefusedByTheServiceRepliesFalse()
    {
        Service.SetActivated(false);
        try
        {
            var reply = await Command("Connect", "Connect", new { id = "11" });
            Assert.False((bool)reply["data"]["status"]);
            Assert.Equal("not_activated", (string)(await Command("GetStatus", "status"))["data"]["info"]["state"]);
        }
        finally
        {
            Service.SetActivated(true);
        }
    }

    [Fact]
    public async Task Disconnect_AsksTheService()
    {
        Service.SetState(Status.Connected);
        var reply = await Command("Disconnect", "Disconnect");
        Assert.True((bool)reply["data"]["status"]);
        Assert.Equal(Status.NotConnected, Service.Connection.Value.State.Status);
        await Browser.Event("ServiceStateChanged", d => (string)d["newstate"] == "ready");
    }

    [Fact]
    public async Task RetryConnect_AsksTheService()
    {
        var retries = Service.RetryCount;
        var reply = await Command("RetryConnect", "RetryConnect");
        Assert.True((bool)reply["data"]["status"]);
        Assert.Equal(retries + 1, Service.RetryCount);
    }

    [Fact]
    public async Task GetMessages_ListsTheInAppMessages()
    {
        var message = (JObject)((JArray)(await Command("GetMessages", "messages"))["data"]).Single();
        Assert.Equal("Renew now", (string)message["simple_message"]);
        Assert.Equal("Renew", (string)message["button_text"]);
    }

    [Fact]
    public async Task LaunchAppAndOpenPreferences_StartTheClientProgram()
    {
        var starts = Path.Combine(_fixture.StubsOut, "brabeza-ui-starts.txt");
        Assert.True((bool)(await Command("LaunchApp", "LaunchApp"))["data"]["status"]);
        Assert.True((bool)(await Command("OpenPreferences", "OpenPreferences"))["data"]["status"]);
        for (var i = 0; i < 100 && (!File.Exists(starts) || File.ReadAllLines(starts).Length < 2); i++)
            await Task.Delay(50);
        Assert.Equal(new[] { "started: ", "started: options" }, File.ReadAllLines(starts).OrderBy(l => l));
    }

    [Fact]
    public async Task GetAndFetchApiAccessToken()
    {
        Service.ApiToken = "";
        var reply = await Command("GetAPIAccessToken", "APIAccessToken");
        Assert.Equal("No token", (string)reply["data"]["error"]);

        reply = await Command("FetchAPIAccessToken", "APIAccessToken");
        Assert.Equal(Service.ApiToken, (string)reply["data"]["value"]);
        Assert.NotEmpty(Service.ApiToken);

        reply = await Command("GetAPIAccessToken", "APIAccessToken");
        Assert.Equal(Service.ApiToken, (string)reply["data"]["value"]);
    }

    [Fact]
    public async Task RequestAndValidateMfaCode()
    {
        Assert.True((bool)(await Command("RequestMfaCode", "RequestMfaCode"))["data"]["status"]);
        Assert.False((bool)(await Command("ValidateMfaCode", "ValidateMfaCode", new { code = "wrong" }))["data"]["status"]);
        Assert.True((bool)(await Command("ValidateMfaCode", "ValidateMfaCode", new { code = Service.MfaCode }))["data"]["status"]);
    }

    [Fact]
    public async Task NetworkChange_IsPushed()
    {
        Service.Reachability.Set(new GetInternetReachabilityReply { State = AppInternetConnectivityState.CaptivePortal });
        await Browser.Event("NetworkChange", d => (string)d == "captive portal");
    }

    [Fact]
    public async Task UnknownMethod_GetsAnErrorAndTheHelperGoesOn()
    {
        var error = await Command("Teleport", "error");
        Assert.Equal("error", (string)error["type"]);
        Assert.Equal("Unsupported or missing command name: Teleport", (string)error["data"]["message"]);
        Assert.Equal("lightway_udp", (string)(await Command("GetPreferences", "preferences"))["data"]["preferred_protocol"]);
    }

    [Fact]
    public async Task Framing_ABodyInPiecesIsOneCommand_AZeroLengthIsAnError()
    {
        var frame = Helper.Frame("{\"method\":\"GetPreferences\"}");
        await Browser.SendRaw(frame[..2], frame[2..9], frame[9..]);
        Assert.Equal("lightway_udp", (string)(await Browser.Reply("preferences"))["data"]["preferred_protocol"]);

        await Browser.SendRaw(BitConverter.GetBytes(0));
        Assert.Equal("Invalid message length: 0", (string)(await Browser.Reply("error"))["data"]["message"]);

        await Browser.Send("{\"method\": ");
        Assert.NotNull((string)(await Browser.Reply("error"))["data"]["message"]);
    }
}

public class ExtensionIdTests
{
    [Fact]
    public async Task AnUnknownExtensionIdGetsAnErrorAndTheHelperStops()
    {
        using var helper = Helper.Start("chrome-extension://aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa/");
        var error = await helper.Reply("error");
        Assert.Equal("Invalid browser extension id!", (string)error["data"]["message"]);
        Assert.True(helper.Run.Wait(TimeSpan.FromSeconds(10)));
    }
}
