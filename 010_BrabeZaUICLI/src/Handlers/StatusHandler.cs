/*
 * Queries the App Service connection state and prints a one-line status, adding the current
 * location name while connecting or connected. The state call comes first because its result
 * decides whether the location request is made at all. Returns 0 after printing, and 1 if any call
 * fails or the status is not one of the five handled values.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers;

public class StatusHandler : IStatusHandler
{
    private readonly IAppServiceClientFactory _appServiceClientFactory;
    private readonly ILogger<IAppServiceClientFactory> _logger;

    public StatusHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<IAppServiceClientFactory> logger)
    {
        _appServiceClientFactory = appServiceClientFactory;
        _logger = logger;
    }

    public async Task<int> Handle()
    {
        _logger.LogInformation("\nStarting Status");
        var getLocation = false;
        string consoleMessage;

        try
        {
            _logger.LogDebug("Creating App Service client");
            var client = _appServiceClientFactory.GetClient();

            _logger.LogDebug("Getting current connection state from App Service");
            var response = await client.GetConnectionStateAsync(new ConnectionStateRequest());

            // A null reply or null State gives a null status, which reaches the default case and
            // throws. The catch block then reports it as a failure and returns 1.
            switch (response?.State?.Status)
            {
                case ConnectionState.Types.Status.Notconnected:
                    consoleMessage = "Not connected";
                    break;
                case ConnectionState.Types.Status.Connecting:
                    consoleMessage = "Connecting to ";
                    getLocation = true;
                    break;
                case ConnectionState.Types.Status.Connected:
                    consoleMessage = "Connected to ";
                    getLocation = true;
                    break;
                case ConnectionState.Types.Status.Disconnecting:
                    consoleMessage = "Disconnecting";
                    break;
                case ConnectionState.Types.Status.Reconnecting:
                    consoleMessage = "Reconnecting";
                    break;
                default:
                    throw new Exception("Unexpected connection status");
            }

            if (getLocation)
            {
                var locationReply = await client.GetCurrentLocationAsync(new GetCurrentLocationRequest());
                // If any link in the location chain is null, nothing is appended, so the message
                // ends in "Connected to " with no name.
                consoleMessage += locationReply?.Place?.Location?.Name;
            }

            _logger.LogInformation("Done");
            Console.WriteLine(consoleMessage);
            return 0;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex.StackTrace);
            Console.WriteLine("Unable to get connection status, please try again");
            return 1;
        }
    }
}
