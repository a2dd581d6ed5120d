using System.IO.Pipes;
using System.Text;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Services.Common.Tls;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrabeZa.BrowserHelper.Tests;

/// <summary>
/// Lays out in a temporary data folder what the installer and the App Service leave for the helper (access token,
/// TLS files, port file), serves <see cref="TestAppService"/> on 127.0.0.1 with TLS and the token, and runs the
/// helper's own host (Program.CreateHost/RunAsync) over a pair of pipes standing for the browser's stdin/stdout.
/// </summary>
public sealed class HelperFixture : IDisposable
{
    public const string ExtensionId = "firefox-addon@brabeza.com";
    private readonly Server _server;

    public HelperFixture()
    {
        DiskAreaPaths.DataRoot = Path.Combine(Path.GetTempPath(), "brabeza-helper-tests-" + Guid.NewGuid().ToString("N"));
        StubsOut = Path.Combine(DiskAreaPaths.DataRoot, "stubs-out");
        Environment.SetEnvironmentVariable("BRABEZA_STUBS_OUT", StubsOut);
        WriteSecrets();
        var token = File.ReadAllText(Path.Combine(DiskAreaPaths.DataRoot, "AccessTokens", "AppService_AccessToken"));
        Seed();

        _server = new Server
        {
            Services =
            {
                global::BrabeZa.AppService.Grpc.AppService.BindService(Service).Intercept(new AccessTokenServerInterceptor(token))
            },
            Ports = { new ServerPort("127.0.0.1", 0, ServiceCredentialsFactory.GetCredentials(ServiceType.AppService, new DiskIOService())) }
        };
        _server.Start();
        var ports = Path.Combine(DiskAreaPaths.DataRoot, "Ports");
        Directory.CreateDirectory(ports);
        File.WriteAllText(Path.Combine(ports, "BrabeZa.AppService.port.json"),
            $"{{\"Url\":\"127.0.0.1\",\"Port\":{_server.Ports.First().BoundPort}}}");

        Browser = Helper.Start(ExtensionId);
        // The helper is up once the handshake is out and the app service's streams have reached it.
        Handshake = Browser.Next(f => f["connected"] != null).Result;
        Browser.Event("SelectedLocationChanged", _ => true).Wait();
    }

    public JObject Handshake { get; }

    public TestAppService Service { get; } = new();
    public Helper Browser { get; }
    public string StubsOut { get; }

    /// <summary>Germany (Frankfurt 11, Berlin 12) in Europe, the US (New York 21), a dedicated IP in Germany.</summary>
    private void Seed()
    {
        var frankfurt = new Location { Id = 11, Name = "Frankfurt" };
        var germany = new Country { Id = "de", Code = "DE", Name = "Germany", Locations = { frankfurt, new Location { Id = 12, Name = "Berlin" } } };
        var usa = new Country { Id = "us", Code = "US", Name = "United States", Locations = { new Location { Id = 21, Name = "New York" } } };
        Service.Root.Set(new VpnRootReply
        {
            VpnRoot = new VpnRoot
            {
                Continents =
                {
                    new Continent { Id = "eu", Name = "Europe", Countries = { germany } },
                    new Continent { Id = "am", Name = "Americas", Countries = { usa } }
                },
                RecommendedCountries = { usa }
            }
        });
        Service.DipLocations.Add(new DipLocation { Ip = "10.1.2.3", Location = new Location { Id = 31, Name = "Frankfurt DIP", IconPath = "DE" } });
        Service.Smart.Set(new GetSmartLocationReply { Location = frankfurt });
        Service.Recents.Set(new GetRecentLocationsReply { Places = { new Place { Location = new Location { Id = 21 } } } });
        Service.Current.Set(new GetCurrentLocationReply { Place = new Place { Location = frankfurt } });
        Service.Subscription.Set(new GetSubscriptionReply
        {
            Subscription = new Subscription
            {
                Id = 4711, BillingCycle = 12, IsAutoBill = true, WebsiteUrl = "https://account.example/renew",
                Expiry = Timestamp.FromDateTime(DateTime.UtcNow.AddDays(30)),
                CurrentPaymentMethod = Subscription.Types.PaymentMethod.Paypal
            }
        });
        Service.LatestVersion.Set(new GetLatestVersionReply { Version = "12.1.0", DownloadUrl = "https://download.example/latest" });
        Service.Reachability.Set(new GetInternetReachabilityReply { State = AppInternetConnectivityState.HasInternet });
        Service.Parameters.Set(new GetParametersReply { Parameters = { new Parameter { Protocol = Protocol.LightwayUdp } } });
        Service.Messages.Add(new InAppMessage { Message = "Renew now", ButtonText = "Renew", ButtonUrl = "https://account.example/renew" });
        Service.SetState(ConnectionState.Types.Status.NotConnected);
        Service.SetActivated(true);
    }

    /// <summary>
    /// The App Service's tools/dev-secrets.sh, as for the README start: the access token and the TLS files in
    /// BRABEZA_DATA_DIR/AccessTokens.
    /// </summary>
    private static void WriteSecrets()
    {
        var repo = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(repo.FullName, "033_BrabeZaAppServiceImplementation")))
            repo = repo.Parent;
        var start = new System.Diagnostics.ProcessStartInfo("bash",
            Path.Combine(repo.FullName, "033_BrabeZaAppServiceImplementation", "tools", "dev-secrets.sh"))
        {
            RedirectStandardOutput = true,
            Environment = { ["BRABEZA_DATA_DIR"] = DiskAreaPaths.DataRoot }
        };
        using var script = System.Diagnostics.Process.Start(start)!;
        script.StandardOutput.ReadToEnd();
        script.WaitForExit();
        Assert.Equal(0, script.ExitCode);
    }

    public void Dispose()
    {
        Browser.Dispose();
        _server.KillAsync().Wait(TimeSpan.FromSeconds(10));
    }
}

/// <summary>
/// The browser's side of the native-messaging pipes: writes length-prefixed JSON commands and reads the helper's
/// frames (replies and events) as they come.
/// </summary>
public sealed class Helper : IDisposable
{
    private readonly AnonymousPipeServerStream _toHelper = new(PipeDirection.Out);
    private readonly AnonymousPipeServerStream _fromHelper = new(PipeDirection.In);
    private readonly List<JObject> _backlog = new();
    private readonly SemaphoreSlim _reading = new(1);

    private Helper(string extensionId)
    {
        var program = new Program(new[] { extensionId },
            new AnonymousPipeClientStream(PipeDirection.In, _toHelper.ClientSafePipeHandle),
            new AnonymousPipeClientStream(PipeDirection.Out, _fromHelper.ClientSafePipeHandle));
        program.CreateHost(new[] { extensionId });
        Run = Task.Run(program.RunAsync);
    }

    public static Helper Start(string extensionId) => new(extensionId);

    /// <summary>The helper's host; it completes when the helper stops.</summary>
    public Task Run { get; }

    public async Task SendRaw(params byte[][] parts)
    {
        foreach (var part in parts)
        {
            await _toHelper.WriteAsync(part);
            await _toHelper.FlushAsync();
            // Each part arrives on its own when the frame is sent in pieces.
            if (parts.Length > 1) await Task.Delay(100);
        }
    }

    public static byte[] Frame(string json)
    {
        var body = Encoding.UTF8.GetBytes(json);
        return BitConverter.GetBytes(body.Length).Concat(body).ToArray();
    }

    public Task Send(string json) => SendRaw(Frame(json));

    /// <summary>The next frame (reply or event) that matches, waiting up to 10 s; frames that don't match are kept.</summary>
    public async Task<JObject> Next(Func<JObject, bool> match)
    {
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        await _reading.WaitAsync();
        try
        {
            while (true)
            {
                var found = _backlog.FirstOrDefault(match);
                if (found != null)
                {
                    _backlog.Remove(found);
                    return found;
                }

                try
                {
                    _backlog.Add(await ReadFrame(timeout.Token));
                }
                catch (OperationCanceledException)
                {
                    throw new TimeoutException("No matching frame; received: " + string.Join(" ", _backlog.Select(f => f.ToString(Newtonsoft.Json.Formatting.None))));
                }
            }
        }
        finally
        {
            _reading.Release();
        }
    }

    public Task<JObject> Reply(string name) => Next(f => (string)f["name"] == name && (string)f["type"] != "event");

    public Task<JObject> Event(string name, Func<JToken, bool> data) =>
        Next(f => (string)f["type"] == "event" && (string)f["name"] == name && data(f["data"]));

    private async Task<JObject> ReadFrame(CancellationToken token)
    {
        var length = BitConverter.ToInt32(await ReadExactly(4, token));
        return JObject.Parse(Encoding.UTF8.GetString(await ReadExactly(length, token)));
    }

    private async Task<byte[]> ReadExactly(int length, CancellationToken token)
    {
        var buffer = new byte[length];
        await _fromHelper.ReadExactlyAsync(buffer, token);
        return buffer;
    }

    public void Dispose()
    {
        _toHelper.Dispose();
        Run.Wait(TimeSpan.FromSeconds(10));
        _fromHelper.Dispose();
    }
}
