/*
 * Runs the browser helper as a hosted background service that works through its start-up steps
 * once. It refuses to run unless a command-line argument exactly matches an allowed extension id.
 * It then probes for AppService without waiting, starts the event sink, sends the handshake,
 * starts the event listener and finally awaits the command listener. The host is stopped
 * afterwards whatever happens, including an early return, so the process lives only as long as
 * this sequence.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Handlers;
using BrabeZa.BrowserHelper.Handlers.Handshake;
using BrabeZa.BrowserHelper.Services;
using BrabeZa.BrowserHelper.Services.Browser;
using BrabeZa.Common;
using BrabeZa.Common.Logging;
using BrabeZa.Common.Sentry;
using BrabeZa.Common.Shared.BuildConfig;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Sentry;
using Serilog;
using Serilog.Settings.Configuration;

namespace BrabeZa.BrowserHelper;

public class BrowserHelper : BackgroundService
{
    private readonly ILogger<BrowserHelper> _logger;
    private readonly IHostApplicationLifetime _appLifetime;
    private readonly CmdLineArgs _args;
    private readonly IBrowserClient _browserClient;
    private readonly IHandshakeHandler _handshakeHandler;
    private readonly IAppServiceEventSink _appEventSink;
    private readonly ICommandListener _commandListener;
    private readonly IEventListener _eventListener;
    private readonly IBuildConfigurationHelper _build;
    private readonly ISentrySdkProxy _sentrySdkProxy;
    private readonly IAppServiceClientFactory _clientFactory;

    /// <summary>
    /// Compared as whole strings, with case-sensitive equality, against each argument, so an origin
    /// must include its trailing slash.
    /// </summary>
    private readonly IReadOnlyCollection<string> _allowedExtensionIds = new []
    {
        "chrome-extension://fgddmllnllkalaagkghckoinaemmogpe/",
        "chrome-extension://olhkmmhcabcohlcodnbkfoekafimgkmb/",
        "chrome-extension://gicmddjpmepnbabhkhihlgdfccbppflm/",
        "chrome-extension://hhagiomgcjmibainaapajllempfajiac/",
        "chrome-extension://nndkpifgpdikkbbdkbclpfmhckmendlo/",
        "chrome-extension://blgcbajigpdfohpgcmbbfnphcgifjopc/",
        "firefox-addon@brabeza.com",
        "firefox-addon-internal@brabeza.com",
        "firefox-pwm-alpha@brabeza.com",
        "firefox-pwm-beta@brabeza.com",
        "firefox-pwm-release@brabeza.com"
    };

    public BrowserHelper(ILogger<BrowserHelper> logger, IHostApplicationLifetime appLifetime, CmdLineArgs args, IBrowserClient browserClient, IHandshakeHandler handshakeHandler, IAppServiceEventSink appEventSink, ICommandListener commandListener, IEventListener eventListener, IBuildConfigurationHelper build, ISentrySdkProxy sentrySdkProxy, IAppServiceClientFactory clientFactory)
    {
        _logger = logger;
        _appLifetime = appLifetime;
        _args = args;
        _browserClient = browserClient;
        _handshakeHandler = handshakeHandler;
        _appEventSink = appEventSink;
        _commandListener = commandListener;
        _eventListener = eventListener;
        _build = build;
        _sentrySdkProxy = sentrySdkProxy;
        _clientFactory = clientFactory;
    }

    /// <summary>
    /// Every exception, including a cancellation raised during shutdown, is logged as critical and
    /// sent to Sentry. The finally block then stops the host on every path.
    /// </summary>
    protected override async Task ExecuteAsync(CancellationToken cancelToken)
    {
        try
        {
            await RunAppAsync(cancelToken);
        }
        catch (Exception e)
        {
            _logger.LogCritical(e, "Error running the app, shutting down");
            _sentrySdkProxy.CaptureException(e);
        }
        finally
        {
            _appLifetime.StopApplication();
        }
    }

    private async Task RunAppAsync(CancellationToken cancelToken)
    {
        // In internal builds only, --crash throws here to exercise the catch path, the Sentry
        // report and the shutdown.
        if (_build.BuildConfig.IsInternal() && _args.Args.Contains("--crash"))
        {
            throw new Exception("TESTING: Crash");
        }

        // As a security measure, the Browser Helper will not launch if the parent Chrome Extension is not registered in allowedExtensions.
        _logger.LogInformation("Checking browser extension id");

        if (!_args.Args.Any(arg => _allowedExtensionIds.Any(id => id == arg)))
        {
            _logger.LogError("Browser extension id is not found or not allowed");
            // The error goes back to the browser before returning. The finally block in
            // ExecuteAsync then stops the host.
            await _browserClient.SendErrorAsync("Invalid browser extension id!", cancelToken);
            return;
        }

        // GetClient is called only as a probe: its result is discarded, and any exception means
        // AppService is treated as absent.
        try
        {
            // AppService inits with a pipe name, but it doesn't actually create the pipe until it successfully creates
            // the pipe client. So we can use the pipe client as a way to detect whether AppService is running.
            _clientFactory.GetClient(waitForSuccess: false);
        }
        catch (Exception)
        {
            // This early return is not reported to Sentry, and nothing is sent to the browser. The
            // host still stops.
            _logger.LogError("Unable to detect AppService at BrowserHelper Startup. Exiting...");
            return;
        }

        _logger.LogInformation("Starting App Service connection");
        // The order is sink, handshake, event listener, then commands. The handshake is awaited
        // before any events or commands are handled.
        _appEventSink.Start();

        _logger.LogInformation("Sending handshake");
        await _handshakeHandler.HandleAsync(cancelToken);

        _logger.LogInformation("Starting listening for events.");
        _eventListener.Start();

        _logger.LogInformation("Starting listening for browser extension commands");
        // Awaited last, so the helper stays up as long as the command loop runs. When the loop
        // ends, the host stops.
        await _commandListener.RunAsync(cancelToken);
    }
}
