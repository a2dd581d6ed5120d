/*
 * Sets the number of Lightway turbo tunnels in the App Service and prints the value read back
 * afterwards. There is no query-only path: every call validates the count, requires the
 * NotConnected state, writes the count, then reads it. Returns 0 on success and 1 on bad input, a
 * state other than NotConnected, or any exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers;

internal class PkfTunnelsHandler : IPkfTunnelsHandler
{
    private readonly IAppServiceClientFactory _appServiceClientFactory;
    private readonly ILogger<PkfTunnelsHandler> _logger;

    public PkfTunnelsHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<PkfTunnelsHandler> logger)
    {
        _appServiceClientFactory = appServiceClientFactory;
        _logger = logger;
    }

    public async Task<int> Handle(int value)
    {
        _logger.LogInformation("Starting pkf tunnels handler");
        try
        {
            _logger.LogDebug("Creating App Service client");
            var client = _appServiceClientFactory.GetClient();
            // Only 1 and 2 pass. A value such as 0 or 3 prints the error and returns 1 before the
            // service is queried.
            if (value != 1 && value != 2)
            {
                var message =  $"Invalid value: {value}. Pkf tunnels must be 1 or 2";
                _logger.LogError(message);
                Console.WriteLine(message);
                return 1;
            }

            _logger.LogDebug("Getting current connection state from App Service");
            var response = await client.GetConnectionStateAsync(new ConnectionStateRequest());

            // The property pattern also matches a null reply or a null State, so either of those
            // refuses the change just as Connected does.
            if (response is not {State.Status: ConnectionState.Types.Status.Notconnected})
            {
                _logger.LogError("Not in NotConnected state");
                Console.WriteLine("Please disconnect first");
                return 1;
            }

            var setRequest = new SetParametersRequest
            {
                Parameters = { new Parameter() { PkfTunnels = value } }
            };

            client.SetParameters(setRequest);
            var getRequest = new GetParametersRequest();
            getRequest.Parameters.Add(ParameterName.PkfTunnels);

            // Reads back the stored count, so the output reflects what the service accepted.
            var pkfTunnels = client.GetParameters(getRequest).Parameters[0].PkfTunnels;
            _logger.LogInformation($"Number of Turbo tunnels is {pkfTunnels}");
            Console.WriteLine($"Number of Turbo tunnels is {pkfTunnels}");
            return 0;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex.StackTrace);
            Console.WriteLine("Unable to get/set lightway turbo tunnels, please try again");
            return 1;
        }
    }
}
