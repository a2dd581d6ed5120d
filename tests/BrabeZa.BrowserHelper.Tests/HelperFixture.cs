using System.IO.Pipes;
using System.Text;
using BrabeZa.AppService.Tests;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrabeZa.BrowserHelper.Tests;

/// <summary>
/// The App Service as <see cref="AppServiceFixture"/> starts it (the data folder holds the access token, TLS files and
/// port file the helper reads), and the helper's own host (Program.CreateHost/RunAsync) over a pair of pipes standing
/// for the browser's stdin/stdout.
/// </summary>
public sealed class HelperFixture : IDisposable
{
    public const string ExtensionId = "firefox-addon@brabeza.com";

    public HelperFixture()
    {
        App = new AppServiceFixture();
        StubsOut = Path.Combine(TestServices.DataRoot, "stubs-out");
        Environment.SetEnvironmentVariable("BRABEZA_STUBS_OUT", StubsOut);

        Browser = Helper.Start(ExtensionId);
        // The helper is up once the handshake is out.
        Handshake = Browser.Next(f => f["connected"] != null).Result;
    }

    public AppServiceFixture App { get; }
    public JObject Handshake { get; }
    public Helper Browser { get; }
    public string StubsOut { get; }

    public void Dispose()
    {
        Browser.Dispose();
        App.Dispose();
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
