/*
 * Exercises the App Service that runs in this process through the gRPC client the fixture builds,
 * with one service job per test. Each test calls the client and asserts on the replies. Where the
 * service changes state in the background, the test polls with WaitFor. For server streams,
 * FirstAsync and NextAsync read the first message within ten seconds. All tests act on the same
 * service instance and the same data folder, so they see the files TestServices wrote: the
 * location list, the latest-version line and the old engine preferences.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using BrabeZa.AppService.Implementation.Services.FeatureFlags;
using BrabeZa.Common.Shared;
using Google.Protobuf.WellKnownTypes;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

namespace BrabeZa.AppService.Tests;

/// <summary>
/// The App Service's jobs, each asked of the running service through its gRPC surface.
/// </summary>
[Collection(AppServiceCollection.Name)]
public class AppServiceJobsTests
{
    /// <summary>
    /// The collection's single fixture, which xUnit passes in; it owns the service thread, the
    /// helper processes and the data folder.
    /// </summary>
    private readonly AppServiceFixture _fixture;

    public AppServiceJobsTests(AppServiceFixture fixture)
    {
        _fixture = fixture;
    }

    private Grpc.AppService.AppServiceClient Client => _fixture.Client;

    [Fact]
    public void HealthAnswersPingAndSeesTheOtherServicesUp()
    {
        // Ping only has to echo something back; the content of the reply is not checked.
        Assert.False(string.IsNullOrEmpty(Client.Ping(new AppPingRequest { Message = "hello" }).Message));

        // The VPN and System services run as separate processes and may still be starting, so the
        // status is polled for up to ten seconds until both report up.
        var status = WaitFor(() => Client.GetServicesStatus(new GetServicesStatusRequest()), s => s.VpnServiceUp && s.SysServiceUp);
        Assert.True(status.AppServiceUp);
        Assert.True(status.VpnServiceUp);
        Assert.True(status.SysServiceUp);
    }

    [Fact]
    public void ActivationIsRefusedAndLocationsComeOnlyWithTheTestsOwnActivation()
    {
        // The reply to the activation call is ignored, because the outcome only shows later in the
        // activation state.
        Client.ActivateWithCode(new ActivateWithCodeRequest { ActivationCode = "ABCD-EFGH-IJKL" });
        // The state is polled until its reason is NetworkError, so the NotActivated check sees a
        // settled attempt and not one still in progress.
        var state = WaitFor(() => Client.GetActivationState(new ActivationStateRequest()),
            s => s.Reason == ActivationStateReply.Types.Reason.NetworkError);
        Assert.Equal(ActivationStateReply.Types.ActivationState.NotActivated, state.ActivationState);
        // Without activation, no location list is served at all: the root is null, not empty.
        Assert.Null(Client.GetVpnRoot(new VpnRootRequest()).VpnRoot);

        // Activation comes only from the fixture's hook, which reaches the shared library through
        // the client manager the service registered.
        _fixture.ActivateForTest();
        // The location list appears only after the library reports itself activated, so the test
        // polls until the root is non-null.
        var root = WaitFor(() => Client.GetVpnRoot(new VpnRootRequest()).VpnRoot, r => r != null);

        // TestServices wrote one continent holding one country, with Berlin and then Frankfurt.
        // That makes Single and the order exact, and makes index 1 Frankfurt.
        var germany = Assert.Single(root.Continents.Single().Countries);
        Assert.Equal(new[] { "Germany - Berlin", "Germany - Frankfurt" }, germany.Locations.Select(l => l.Name));
        // The place wraps Frankfurt's location. The favourite check compares only Ids, so a single
        // favourite carrying Frankfurt's Id shows it was stored.
        var frankfurt = new Place { Location = germany.Locations[1] };
        Client.SetFavoriteLocation(new SetFavoriteLocationRequest { Place = frankfurt, IsFavorite = true });
        var favourite = Assert.Single(Client.GetFavoriteLocations(new GetFavoriteLocationsRequest()).Places);
        Assert.Equal(germany.Locations[1].Id, favourite.Location.Id);
    }

    /// <summary>
    /// Calls read every 100 ms until done accepts the value or the deadline passes, and returns the
    /// last value either way. A timeout therefore shows up as a failed assert on the value, not as
    /// an exception. With the default ten seconds and a value that never passes, read runs about a
    /// hundred times.
    /// </summary>
    private static T WaitFor<T>(Func<T> read, Func<T, bool> done, int seconds = 10)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        // The first read happens before the loop, so a value that already passes is returned
        // without any sleep.
        var value = read();
        while (!done(value) && DateTime.UtcNow < deadline)
        {
            Thread.Sleep(100);
            value = read();
        }
        return value;
    }

    [Fact]
    public void SettingsAreSavedToTheParametersFileAndReadBack()
    {
        // Each Parameter holds one setting in its oneof, so the two settings travel as two entries
        // of one request.
        Client.SetParameters(new SetParametersRequest { Parameters = { new Parameter { Protocol = Protocol.LightwayTcp }, new Parameter { EnableLogging = true } } });

        // Reply entries are picked by their oneof case, so the test does not depend on their
        // order.
        var reply = Client.GetParameters(new GetParametersRequest { Parameters = { ParameterName.Protocol, ParameterName.EnableLogging } });
        Assert.Equal(Protocol.LightwayTcp, reply.Parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.Protocol).Protocol);
        Assert.True(reply.Parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.EnableLogging).EnableLogging);
        // The stored file is then read directly: Protocol must be saved as its enum number and
        // EnableLogging as a JSON boolean.
        using var file = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(TestServices.DataRoot, "Parameters", "Parameters.json")));
        Assert.Equal((int)Protocol.LightwayTcp, file.RootElement.GetProperty("Protocol").GetInt32());
        Assert.True(file.RootElement.GetProperty("EnableLogging").GetBoolean());
    }

    [Fact]
    public async Task ConnectsThroughTheVpnServiceAndDisconnects()
    {
        // This test activates again itself, so it does not depend on the activation test having
        // run first.
        _fixture.ActivateForTest();
        var root = WaitFor(() => Client.GetVpnRoot(new VpnRootRequest()).VpnRoot, r => r != null);
        // Index 0 is Berlin, the first location in the written list; both of its endpoints use
        // loopback addresses.
        var berlin = root.Continents.Single().Countries.Single().Locations[0];

        // The connection goes through the separate VPN Service process, so the state is polled for
        // 40 seconds instead of the default ten.
        Client.Connect(new ConnectRequest { Place = new Place { Location = berlin } });
        var connected = WaitFor(() => Client.GetConnectionState(new ConnectionStateRequest()).State,
            s => s?.Status == ConnectionState.Types.Status.Connected, 40);
        // The state can be null while polling, which is why the checks use null-conditional
        // access.
        Assert.Equal(ConnectionState.Types.Status.Connected, connected?.Status);
        // A connected place becomes the first recent one, also for a stream opened afterwards.
        var recent = WaitFor(() => Client.GetRecentLocations(new GetRecentLocationsRequest()).Places, p => p.Count > 0);
        Assert.Equal(berlin.Id, recent.First().Location.Id);
        // FirstAsync disposes the streaming call once it has read the first message.
        Assert.Equal(berlin.Id, (await FirstAsync(Client.GetRecentLocationsStream(new GetRecentLocationsRequest()))).Places.First().Location.Id);

        // The state is read once, without polling, so it must already be NotConnected when
        // Disconnect returns.
        Client.Disconnect(new DisconnectRequest());
        Assert.Equal(ConnectionState.Types.Status.NotConnected, Client.GetConnectionState(new ConnectionStateRequest()).State.Status);
    }

    [Fact]
    public void DisconnectWithoutSessionReportsNotConnected()
    {
        // With no session, Disconnect answers with a non-empty error message rather than throwing.
        var reply = Client.Disconnect(new DisconnectRequest());

        Assert.False(string.IsNullOrEmpty(reply.ErrorMessage));
        Assert.NotEqual(ConnectionState.Types.Status.Connected, Client.GetConnectionState(new ConnectionStateRequest()).State.Status);
    }

    [Fact]
    public void DiagnosticsReportTheSharedLibraryState()
    {
        // Only a non-empty message is required; its wording is not checked.
        var reply = Client.GetDiagnostics(new DiagnosticsRequest());

        Assert.False(string.IsNullOrEmpty(reply.Message));
    }

    [Fact]
    public void OverriddenFeaturesAreReported()
    {
        // The override switches AutoUpdate on directly, and the very next GetAllFeatures call must
        // already show it.
        Client.OverrideFeatures(new RefreshFeaturesRequest { Features = { new Feature { Type = Features.AutoUpdate, IsEnabled = true } } });

        var features = Client.GetAllFeatures(new Empty()).Features;
        Assert.True(features.Single(f => f.Type == Features.AutoUpdate).IsEnabled);
    }

    [Fact]
    public void SupportTicketIsRefusedByTheUnreachableApiServer()
    {
        // The error text must be exactly NetworkError, because no API server can be reached in
        // this setup.
        var reply = Client.SubmitSupportTicket(new SubmitSupportTicketRequest { UserMessage = "It does not connect", IncludeDiagnostics = true });

        Assert.Equal("NetworkError", reply.ErrorMessage);
    }

    [Fact]
    public async Task SubscriptionStreamStartsWithItsCurrentValueEvenWhenThereIsNone()
    {
        // The browser helper's status waits for a first subscription reply; the shared library stand-in has none.
        var subscription = await FirstAsync(Client.GetSubscriptionStream(new GetSubscriptionRequest()));

        // A first message must arrive even when there is no subscription, carrying a null
        // Subscription. Without it, the read in NextAsync would end in its ten-second
        // cancellation.
        Assert.Null(subscription.Subscription);
    }

    [Fact]
    public async Task LatestVersionUpdateSearchAndAppWindowUsageAnswer()
    {
        // The first stream message must carry the version and download address that TestServices
        // wrote to latest_app.txt.
        var latest = await FirstAsync(Client.GetLatestVersionStream(new GetLatestVersionRequest()));
        Assert.Equal((TestServices.LatestVersion, "https://www.example.com/download"), (latest.Version, latest.DownloadUrl));
        // The unary call must report the same version as the stream.
        Assert.Equal(TestServices.LatestVersion, Client.GetLatestVersion(new GetLatestVersionRequest()).Version);
        // The update address (BRABEZA_UPDATE_URI) answers with the latest version: an update is one newer than the running program.
        Assert.False(Client.SearchForUpdates(new Empty()).UpdatesAvailable);
        // Each block serves the update address with one version. 0.1 is older than the running
        // program and 999.0 is newer, so only the second block reports an update.
        using (ServeUpdateAddress("0.1"))
        {
            Assert.False(Client.SearchForUpdates(new Empty()).UpdatesAvailable);
        }
        using (ServeUpdateAddress("999.0"))
        {
            Assert.True(Client.SearchForUpdates(new Empty()).UpdatesAvailable);
        }

        // Marking the window as used returns a handle, and the release call passes that handle
        // back with the same handle type.
        var usage = Client.SetAppWindowToUsedState(new SetAppWindowToUsedStateRequest { Type = HandleType.Window });
        Assert.False(string.IsNullOrEmpty(usage.UsageHandle));
        Client.ReleaseAppWindowFromUsedState(new ReleaseAppWindowFromUsedStateRequest { Type = HandleType.Window, UsageHandle = usage.UsageHandle });
    }

    /// <summary>
    /// Picks a free loopback port, answers a single request on /updates/ with the version and a
    /// newline, and points BRABEZA_UPDATE_URI at that address. The disposable it returns clears the
    /// variable and closes the listener, and each using block makes one update search.
    /// </summary>
    private static IDisposable ServeUpdateAddress(string version)
    {
        // Binding port 0 lets the system choose a free port. The TcpListener is stopped again so
        // that HttpListener can take the same port.
        var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        port.Start();
        var uri = $"http://127.0.0.1:{((System.Net.IPEndPoint)port.LocalEndpoint).Port}/updates/";
        port.Stop();
        var listener = new System.Net.HttpListener { Prefixes = { uri } };
        listener.Start();
        _ = Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            context.Response.OutputStream.Write(System.Text.Encoding.ASCII.GetBytes(version + "\n"));
            context.Response.Close();
        });
        // The variable is set in this test process, where the App Service runs on its own thread,
        // so the service's update search can read it.
        Environment.SetEnvironmentVariable("BRABEZA_UPDATE_URI", uri);
        return new Stop(() =>
        {
            Environment.SetEnvironmentVariable("BRABEZA_UPDATE_URI", null);
            listener.Close();
        });
    }

    /// <summary>
    /// Runs the given action on Dispose, so a using block undoes what ServeUpdateAddress set up.
    /// </summary>
    private sealed class Stop(Action stop) : IDisposable
    {
        public void Dispose() => stop();
    }

    [Fact]
    public async Task BrazeContentCardsReachTheNativeNotificationsStream()
    {
        // There are no in-app messages before the card is added.
        Assert.Empty(Client.GetInAppMessages(new GetInAppMessagesRequest()).Messages);
        // The registered client is cast to its concrete type so the test can add a card and read
        // the recorded events; the cast throws if another type is registered.
        var braze = (Norvalin.Braze.BrazeClient)_fixture.Services.GetRequiredService<Norvalin.Braze.IBrazeClient>();
        // The card carries the extra type set to native, the kind this test expects on the native
        // notifications stream.
        braze.AddContentCard(new Norvalin.Braze.Objects.ContentCardObject
        {
            Id = "card-1", Title = "New servers", Extras = { ["type"] = "native" },
            UpdatedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
        });
        // The native notifications feature is switched on before the stream is opened.
        Client.OverrideFeatures(new RefreshFeaturesRequest { Features = { new Feature { Type = Features.KEnableAppBrazeNativeNotifications, IsEnabled = true } } });

        // The stream is opened and its first read started before retrieval is triggered. The 500
        // ms pause lets the call be set up, so the card arrives as a new message within
        // NextAsync's ten seconds.
        using var stream = Client.GetNativeNotificationsStream(new Empty());
        var next = NextAsync(stream);
        await Task.Delay(500);
        Client.TriggerContentCardRetrieval(new TriggerContentCardRetrievalRequest());

        // Exactly one notification must arrive, and it must be the card added above.
        Assert.Equal("card-1", Assert.Single((await next).NativeNotifications).Id);
        // The custom event must then appear by name among the events the client recorded.
        Client.TrackBrazeCustomEvent(new TrackBrazeCustomEventRequest { EventName = "card_opened", Properties = { ["id"] = "card-1" } });
        Assert.Contains(braze.Events, e => e.Name == "card_opened");
    }

    [Fact]
    public async Task InternetReachabilityStreamReportsTheSystemServicesCheck()
    {
        // The System Service's check is answered by the fixture's local listener, so the first
        // reachability message must say HasInternet.
        var reply = await FirstAsync(Client.GetInternetReachabilityUpdateStream(new GetInternetReachabilityRequest()));

        Assert.Equal(AppInternetConnectivityState.HasInternet, reply.State);
    }

    [Fact]
    public void DedicatedIpLocationsComeFromTheTokenLibraryOnceTheFlagIsOn()
    {
        // While the pricing-tier flag is off, the call returns no countries.
        Assert.Empty(Client.GetSupportedDipLocations(new GetSupportedDipLocationsRequest { DipSubscriptionId = "sub-1" }).Countries);

        // The token library's own mock answers with the locations of the settings' "TokenLibrary" section.
        _fixture.Services.GetRequiredService<IOptions<TokenLibrarySettings>>().Value.DipSupportedLocations.Add(
            new TokenLibrarySettings.DipLocationMock { Id = "7", Country = "DE", Name = "Frankfurt", AvailableIps = 3, TotalIps = 5 });
        // The flag change, from false to true, is fed straight into the store, so no remote flag
        // service is involved.
        _fixture.Services.GetRequiredService<IFeatureFlagStore>().UpdateFlag(
            new FlagValueChangeEvent("windows_xv_2710_pricing_tiers", LdValue.Of(false), LdValue.Of(true), false));

        var reply = Client.GetSupportedDipLocations(new GetSupportedDipLocationsRequest { DipSubscriptionId = "sub-1" });
        Assert.True(reply.Success);
        var country = Assert.Single(reply.Countries);
        Assert.Equal("DE", country.Code);
        // The mock's Id string "7" must come back as the unsigned number 7, together with its
        // name.
        Assert.Equal((7u, "Frankfurt"), (Assert.Single(country.Locations).Id, country.Locations[0].Name));
    }

    [Fact]
    public void OldEnginePreferencesAreMigratedAtStart()
    {
        var file = Path.Combine(TestServices.DataRoot, "Config", "Migration", "BrabeZa.Client.Engine.Preferences");
        // TestServices left preferences holding PkfTunnels 3. Migration runs while the service
        // starts, so the parameter is polled until it reads 3.
        var tunnels = WaitFor(() => Client.GetParameters(new GetParametersRequest { Parameters = { ParameterName.PkfTunnels } }).Parameters.Single().PkfTunnels,
            t => t == TestServices.MigratedPkfTunnels);

        Assert.Equal(TestServices.MigratedPkfTunnels, tunnels);
        // Once migrated, the old preferences file must have been removed.
        Assert.False(File.Exists(file));
    }

    /// <summary>
    /// Reads one message and then disposes the call, which ends the stream.
    /// </summary>
    private static async Task<T> FirstAsync<T>(global::Grpc.Core.AsyncServerStreamingCall<T> call)
    {
        using (call)
        {
            return await NextAsync(call);
        }
    }

    private static async Task<T> NextAsync<T>(global::Grpc.Core.AsyncServerStreamingCall<T> call)
    {
        // Each read has ten seconds. A stream that ends fails the assert, and one that stays
        // silent is cancelled, so neither can hang the test.
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        Assert.True(await call.ResponseStream.MoveNext(timeout.Token));
        return call.ResponseStream.Current;
    }

    [Fact]
    public void ApiHostSwitchIsReported()
    {
        // Switches to the Staging environment with a loopback host; the current endpoint must then
        // report both values.
        Client.SwitchApiHost(new SwitchApiEndpointRequest { ApiEndpointOptions = new ApiEndpointOptions { Environment = "Staging", ApiHost = "127.0.0.1" } });

        var endpoint = Client.GetCurrentApiEndpoint(new GetCurrentApiEndpointRequest());
        Assert.Equal("127.0.0.1", endpoint.CurrentApiHost);
        Assert.Equal("Staging", endpoint.Environment);
    }
}
