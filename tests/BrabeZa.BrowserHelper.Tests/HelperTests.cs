/*
 * Drives the helper end to end through the shared fixture. Command writes a JSON command as one
 * length-prefixed frame and waits for the reply frame with the given name. Events read in the
 * meantime stay in the Helper backlog for later Event waits, so an event may be found after its
 * reply. All tests share one helper and one App Service, so tests needing activation call
 * ActivateForTest first, and the sign-out test restores activation in finally. ExtensionIdTests
 * runs its own helper, which is refused for its extension id.
 */
using BrabeZa.AppService.Grpc;
using Newtonsoft.Json.Linq;
using Xunit;
using BrabeZa.AppService.Tests;
using Status = BrabeZa.AppService.Grpc.ConnectionState.Types.Status;

namespace BrabeZa.BrowserHelper.Tests;

/// <summary>
/// Each command of the extension, sent as a length-prefixed JSON frame to the helper's own host, answered through its
/// command listener by the App Service as its fixture starts it; the commands behind activation run with the
/// native-library stand-in activated by the test's own call.
/// </summary>
public class HelperTests : IClassFixture<HelperFixture>
{
    private readonly HelperFixture _fixture;
    private Helper Browser => _fixture.Browser;
    private AppService.Grpc.AppService.AppServiceClient Service => _fixture.App.Client;

    public HelperTests(HelperFixture fixture)
    {
        _fixture = fixture;
    }

    /// <summary>
    /// Builds {"method":...} and adds "params" only when given; anonymous-object property names
    /// become the JSON keys, so new { id = "12", is_country = true } sends
    /// "params":{"id":"12","is_country":true}. The reply is matched by name, which can differ from
    /// the method (GetStatus answers "status"), and frames of type "event" are never taken as
    /// replies.
    /// </summary>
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
        // The fixture read this frame before any test ran, waiting for the first frame that
        // carries "connected".
        var handshake = _fixture.Handshake;
        Assert.True((bool)handshake["connected"]);
        Assert.Equal("WIN", (string)handshake["platform"]);
        Assert.Equal(2, (int)handshake["browser_helper_protocol"]);
    }

    [Fact]
    public async Task GetStatus_CombinesStateLocationAndLatestApp()
    {
        _fixture.App.ActivateForTest();
        await Browser.Event("SelectedLocationChanged", _ => true);

        // The event may be an earlier test's, left from before a sign-out: asks again until the helper has seen the activation.
        var deadline = DateTime.UtcNow.AddSeconds(10);
        JObject reply;
        // Repeats GetStatus until selected_location is a JSON object instead of null, or 10 s
        // pass; after the deadline the asserts below check the last reply.
        do reply = await Command("GetStatus", "status");
        while (reply["data"]["info"]["selected_location"].Type != JTokenType.Object && DateTime.UtcNow < deadline);
        var data = reply["data"];
        Assert.Equal("method", (string)reply["type"]);
        Assert.Equal("ready", (string)data["info"]["state"]);
        Assert.Equal(TestServices.LatestVersion, (string)data["app"]["latest_version"]);
        Assert.NotNull(data["info"]["selected_location"]["name"]);
    }

    [Fact]
    public async Task GetLocations_ListsTheServiceLocations()
    {
        _fixture.App.ActivateForTest();

        var data = (await Command("GetLocations", "locations"))["data"];
        var locations = (JArray)data["locations"];
        // Single fails unless location 11 appears exactly once; ids are compared as unsigned
        // numbers.
        var berlin = locations.Single(l => (ulong)l["id"] == 11);
        Assert.Equal("Europe", (string)berlin["region"]);
        Assert.Equal("Germany", (string)berlin["country"]);
        Assert.Equal("DE", (string)berlin["country_code"]);
        // Sorting the recommended ids makes the check independent of their order.
        Assert.Equal(new ulong[] { 11, 12 }, data["recommended_location_ids"].Values<ulong>().OrderBy(i => i));
        Assert.Contains((ulong)data["smart_location_id"], new ulong[] { 11, 12 });
    }

    [Fact]
    public async Task SelectLocation_SetsTheCountryOfALocationAndPushesTheEvent()
    {
        _fixture.App.ActivateForTest();
        await Command("GetLocations", "locations");

        // With is_country true, id 12 selects that location's country, which the service then
        // reports as country "de"; the next call sends the same id without the flag and selects
        // the city itself, Frankfurt.
        var reply = await Command("SelectLocation", "SelectLocation", new { id = "12", is_country = true });
        Assert.True((bool)reply["data"]["status"]);
        await Browser.Event("SelectedLocationChanged", d => (bool)d["is_country"] && (string)d["name"] == "Germany");
        Assert.Equal("de", Service.GetCurrentLocation(new GetCurrentLocationRequest()).Place.Country.Id);

        reply = await Command("SelectLocation", "SelectLocation", new { id = "12" });
        Assert.True((bool)reply["data"]["status"]);
        await Browser.Event("SelectedLocationChanged", d => (string)d["name"] == "Germany - Frankfurt" && (string)d["country"] == "Germany");
        Assert.Equal(12u, Service.GetCurrentLocation(new GetCurrentLocationRequest()).Place.Location.Id);
    }

    [Fact]
    public async Task GetPreferences_ReportsTheProtocol()
    {
        // The protocol is set directly on the service; the helper reports it in snake case,
        // LightwayUdp as "lightway_udp".
        Service.SetParameters(new SetParametersRequest { Parameters = { new Parameter { Protocol = Protocol.LightwayUdp } } });

        var reply = await Command("GetPreferences", "preferences");
        Assert.Equal("lightway_udp", (string)reply["data"]["preferred_protocol"]);
    }

    [Fact]
    public async Task Connect_RetryConnect_AndDisconnect_ThroughTheVpnService()
    {
        _fixture.App.ActivateForTest();
        await Command("GetLocations", "locations");

        var reply = await Command("Connect", "Connect", new { id = "11" });
        Assert.True((bool)reply["data"]["status"]);
        await Browser.Event("ServiceStateChanged", d => (string)d["newstate"] == "connected");
        Assert.Equal(Status.Connected, Service.GetConnectionState(new ConnectionStateRequest()).State.Status);

        reply = await Command("RetryConnect", "RetryConnect");
        Assert.True((bool)reply["data"]["status"]);
        // The retry must first leave connected and then reach connected again; Event also searches
        // the backlog, so both events are found even if they arrived before this wait.
        await Browser.Event("ServiceStateChanged", d => (string)d["oldstate"] == "connected");
        await Browser.Event("ServiceStateChanged", d => (string)d["newstate"] == "connected");

        reply = await Command("Disconnect", "Disconnect");
        Assert.True((bool)reply["data"]["status"]);
        await Browser.Event("ServiceStateChanged", d => (string)d["newstate"] == "ready");
        Assert.Equal(Status.NotConnected, Service.GetConnectionState(new ConnectionStateRequest()).State.Status);
    }

    [Fact]
    public async Task Connect_RefusedWhenNotActivatedRepliesFalse()
    {
        // Signing out makes Connect reply false; the finally block activates again so tests that
        // follow on the shared service start activated.
        Service.SignOut(new SignOutRequest());
        try
        {
            var reply = await Command("Connect", "Connect", new { id = "11" });
            Assert.False((bool)reply["data"]["status"]);
            Assert.Equal("not_activated", (string)(await Command("GetStatus", "status"))["data"]["info"]["state"]);
        }
        finally
        {
            _fixture.App.ActivateForTest();
        }
    }

    [Fact]
    public async Task GetMessages_ListsTheInAppMessages()
    {
        // One line with fields separated by '|': id, message text, button text, link; the reply
        // must hold exactly this one message after activation.
        File.WriteAllText(Path.Combine(TestServices.DataRoot, "XvClient", "in_app_messages.txt"),
            "m1|Renew now|Renew|https://account.example/renew\n");
        _fixture.App.ActivateForTest();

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
        // Polls up to 100 times at 50 ms, about 5 s, until the file has two lines, one per launch;
        // the lines are sorted because the two launches may finish in either order.
        for (var i = 0; i < 100 && (!File.Exists(starts) || File.ReadAllLines(starts).Length < 2); i++)
            await Task.Delay(50);
        Assert.Equal(new[] { "started: ", "started: options" }, File.ReadAllLines(starts).OrderBy(l => l));
    }

    [Fact]
    public async Task ApiAccessTokenAndMfaCode_ReportTheUnreachableApiServer()
    {
        Assert.False(string.IsNullOrEmpty((string)(await Command("GetAPIAccessToken", "APIAccessToken"))["data"]["error"]));
        Assert.False(string.IsNullOrEmpty((string)(await Command("FetchAPIAccessToken", "APIAccessToken"))["data"]["error"]));
        Assert.False((bool)(await Command("RequestMfaCode", "RequestMfaCode"))["data"]["status"]);
        Assert.False((bool)(await Command("ValidateMfaCode", "ValidateMfaCode", new { code = "123456" }))["data"]["status"]);
    }

    [Fact]
    public async Task NetworkChange_IsPushed()
    {
        // The System Service's check finds the internet (the fixture serves its check page).
        await Browser.Event("NetworkChange", d => (string)d == "has internet");
    }

    [Fact]
    public async Task UnknownMethod_GetsAnErrorAndTheHelperGoesOn()
    {
        // An unknown method gets a reply named "error"; the GetPreferences afterwards shows the
        // helper still reads and answers commands.
        var error = await Command("Teleport", "error");
        Assert.Equal("error", (string)error["type"]);
        Assert.Equal("Unsupported or missing command name: Teleport", (string)error["data"]["message"]);
        Assert.NotNull((string)(await Command("GetPreferences", "preferences"))["data"]["preferred_protocol"]);
    }

    [Fact]
    public async Task Framing_ABodyInPiecesIsOneCommand_AZeroLengthIsAnError()
    {
        var frame = Helper.Frame("{\"method\":\"GetPreferences\"}");
        // The 31-byte frame goes out in three writes 100 ms apart: two bytes of the length prefix,
        // then the other two plus the first five body bytes, then the rest; the helper must join
        // them into one command.
        await Browser.SendRaw(frame[..2], frame[2..9], frame[9..]);
        Assert.NotNull((string)(await Browser.Reply("preferences"))["data"]["preferred_protocol"]);

        // A length prefix of zero with no body; the helper answers with an error naming the
        // length.
        await Browser.SendRaw(BitConverter.GetBytes(0));
        Assert.Equal("Invalid message length: 0", (string)(await Browser.Reply("error"))["data"]["message"]);

        // A complete frame whose body is cut-off JSON also gets an error reply.
        await Browser.Send("{\"method\": ");
        Assert.NotNull((string)(await Browser.Reply("error"))["data"]["message"]);
    }
}

public class ExtensionIdTests
{
    [Fact]
    public async Task AnUnknownExtensionIdGetsAnErrorAndTheHelperStops()
    {
        // Its own helper, outside the shared fixture; disposing it closes its input and waits up
        // to 10 s for the host.
        using var helper = Helper.Start("chrome-extension://aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa/");
        var error = await helper.Reply("error");
        Assert.Equal("Invalid browser extension id!", (string)error["data"]["message"]);
        // Run completing within 10 s shows the helper stopped by itself after the error.
        Assert.True(helper.Run.Wait(TimeSpan.FromSeconds(10)));
    }
}
