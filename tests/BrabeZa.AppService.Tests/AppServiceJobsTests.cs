using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.Common.Shared;
using Google.Protobuf.WellKnownTypes;
using Xunit;

namespace BrabeZa.AppService.Tests;

/// <summary>
/// The App Service's jobs, each asked of the running service through its gRPC surface.
/// </summary>
[Collection(AppServiceCollection.Name)]
public class AppServiceJobsTests
{
    private readonly AppServiceFixture _fixture;

    public AppServiceJobsTests(AppServiceFixture fixture)
    {
        _fixture = fixture;
    }

    private Grpc.AppService.AppServiceClient Client => _fixture.Client;

    [Fact]
    public void HealthAnswersPingAndSeesTheOtherServicesUp()
    {
        Assert.False(string.IsNullOrEmpty(Client.Ping(new AppPingRequest { Message = "hello" }).Message));

        var status = WaitFor(() => Client.GetServicesStatus(new GetServicesStatusRequest()), s => s.VpnServiceUp && s.SysServiceUp);
        Assert.True(status.AppServiceUp);
        Assert.True(status.VpnServiceUp);
        Assert.True(status.SysServiceUp);
    }

    [Fact]
    public void ActivationIsRefusedAndLocationsComeOnlyWithTheTestsOwnActivation()
    {
        Client.ActivateWithCode(new ActivateWithCodeRequest { ActivationCode = "ABCD-EFGH-IJKL" });
        var state = WaitFor(() => Client.GetActivationState(new ActivationStateRequest()),
            s => s.Reason == ActivationStateReply.Types.Reason.NetworkError);
        Assert.Equal(ActivationStateReply.Types.ActivationState.NotActivated, state.ActivationState);
        Assert.Null(Client.GetVpnRoot(new VpnRootRequest()).VpnRoot);

        _fixture.ActivateForTest();
        var root = WaitFor(() => Client.GetVpnRoot(new VpnRootRequest()).VpnRoot, r => r != null);

        var germany = Assert.Single(root.Continents.Single().Countries);
        Assert.Equal(new[] { "Germany - Berlin", "Germany - Frankfurt" }, germany.Locations.Select(l => l.Name));
        var frankfurt = new Place { Location = germany.Locations[1] };
        Client.SetFavoriteLocation(new SetFavoriteLocationRequest { Place = frankfurt, IsFavorite = true });
        var favourite = Assert.Single(Client.GetFavoriteLocations(new GetFavoriteLocationsRequest()).Places);
        Assert.Equal(germany.Locations[1].Id, favourite.Location.Id);
    }

    private static T WaitFor<T>(Func<T> read, Func<T, bool> done, int seconds = 10)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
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
        Client.SetParameters(new SetParametersRequest { Parameters = { new Parameter { Protocol = Protocol.LightwayTcp }, new Parameter { EnableLogging = true } } });

        var reply = Client.GetParameters(new GetParametersRequest { Parameters = { ParameterName.Protocol, ParameterName.EnableLogging } });
        Assert.Equal(Protocol.LightwayTcp, reply.Parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.Protocol).Protocol);
        Assert.True(reply.Parameters.Single(p => p.ParameterCase == Parameter.ParameterOneofCase.EnableLogging).EnableLogging);
        using var file = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(TestServices.DataRoot, "Parameters", "Parameters.json")));
        Assert.Equal((int)Protocol.LightwayTcp, file.RootElement.GetProperty("Protocol").GetInt32());
        Assert.True(file.RootElement.GetProperty("EnableLogging").GetBoolean());
    }

    [Fact]
    public void ConnectsThroughTheVpnServiceAndDisconnects()
    {
        _fixture.ActivateForTest();
        var root = WaitFor(() => Client.GetVpnRoot(new VpnRootRequest()).VpnRoot, r => r != null);
        var berlin = root.Continents.Single().Countries.Single().Locations[0];

        Client.Connect(new ConnectRequest { Place = new Place { Location = berlin } });
        var connected = WaitFor(() => Client.GetConnectionState(new ConnectionStateRequest()).State,
            s => s?.Status == ConnectionState.Types.Status.Connected, 40);
        Assert.Equal(ConnectionState.Types.Status.Connected, connected?.Status);

        Client.Disconnect(new DisconnectRequest());
        Assert.Equal(ConnectionState.Types.Status.NotConnected, Client.GetConnectionState(new ConnectionStateRequest()).State.Status);
    }

    [Fact]
    public void DisconnectWithoutSessionReportsNotConnected()
    {
        var reply = Client.Disconnect(new DisconnectRequest());

        Assert.False(string.IsNullOrEmpty(reply.ErrorMessage));
        Assert.NotEqual(ConnectionState.Types.Status.Connected, Client.GetConnectionState(new ConnectionStateRequest()).State.Status);
    }

    [Fact]
    public void DiagnosticsReportTheSharedLibraryState()
    {
        var reply = Client.GetDiagnostics(new DiagnosticsRequest());

        Assert.False(string.IsNullOrEmpty(reply.Message));
    }

    [Fact]
    public void OverriddenFeaturesAreReported()
    {
        Client.OverrideFeatures(new RefreshFeaturesRequest { Features = { new Feature { Type = Features.AutoUpdate, IsEnabled = true } } });

        var features = Client.GetAllFeatures(new Empty()).Features;
        Assert.True(features.Single(f => f.Type == Features.AutoUpdate).IsEnabled);
    }

    [Fact]
    public void ApiHostSwitchIsReported()
    {
        Client.SwitchApiHost(new SwitchApiEndpointRequest { ApiEndpointOptions = new ApiEndpointOptions { Environment = "Staging", ApiHost = "127.0.0.1" } });

        var endpoint = Client.GetCurrentApiEndpoint(new GetCurrentApiEndpointRequest());
        Assert.Equal("127.0.0.1", endpoint.CurrentApiHost);
        Assert.Equal("Staging", endpoint.Environment);
    }
}
