/*
 * Starts the desktop UI executable for the browser, either with no arguments or with an "options"
 * argument, and reports whether it could. Both handlers take the same steps: resolve the exe path,
 * check that the file exists, start it through the process service, then send a Result-type
 * response named after the command. A missing file is logged and reported as false, and nothing is
 * started in that case.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.BrowserHelper.Services.Browser;
using Microsoft.Extensions.Logging;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.BrowserHelper.Handlers.Others;

public class UiCommandsHandler : ICommandHandler<LaunchAppCommand>, ICommandHandler<OpenPreferencesCommand>
{
    private readonly ILogger<UiCommandsHandler> _logger;
    private readonly IProcessService _processService;
    private readonly IBrowserClient _browserClient;
    private readonly IDiskIOService _diskIoService;
    private readonly IClientPathProvider _clientPathProvider;

    public UiCommandsHandler(ILogger<UiCommandsHandler> logger, IProcessService processService,
        IBrowserClient browserClient, IDiskIOService diskIoService, IClientPathProvider clientPathProvider)
    {
        _logger = logger;
        _processService = processService;
        _browserClient = browserClient;
        _diskIoService = diskIoService;
        _clientPathProvider = clientPathProvider;
    }

    public async Task HandleAsync(LaunchAppCommand command, CancellationToken cancelToken = default)
    {
        // Only a missing exe file sets this to false; if Start throws, the exception leaves the
        // method before any response is sent.
        var succeed = true;
        var uiPath = _clientPathProvider.GetExePath();
        if (_diskIoService.IsFileExists(uiPath))
        {
            _logger.LogInformation($"Launching App at Path {uiPath}");
            // Started with no arguments, unlike the "options" argument used for preferences.
            var processStartInfo = new ProcessStartInfo(uiPath);
            _processService.Start(processStartInfo);
        }
        else
        {
            _logger.LogError("Unable to find UI exe file");
            succeed = false;
        }

        var status = new ResponseStatus(succeed);
        await _browserClient.SendAsync(new Response<ResponseStatus>(LaunchAppCommand.Name, ResponseType.Result, status),
            cancelToken);
    }

    public async Task HandleAsync(OpenPreferencesCommand command, CancellationToken cancelToken = default)
    {
        // Same rule as LaunchApp: only a missing file makes the status false.
        var succeed = true;
        var uiPath = _clientPathProvider.GetExePath();
        if (_diskIoService.IsFileExists(uiPath))
        {
            _logger.LogInformation($"Opening Preferences Window at Path {uiPath}");
            // The single "options" argument is the only difference from LaunchApp; the path and
            // the checks are the same.
            var processStartInfo = new ProcessStartInfo(uiPath, "options");
            _processService.Start(processStartInfo);
        }
        else
        {
            _logger.LogError("Unable to find UI exe file");
            succeed = false;
        }

        var status = new ResponseStatus(succeed);
        await _browserClient.SendAsync(
            new Response<ResponseStatus>(OpenPreferencesCommand.Name, ResponseType.Result, status),
            cancelToken);
    }
}
