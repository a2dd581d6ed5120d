/*
 * Shows, and optionally sets, the Lightway Turbo parameter on the App Service, then prints turbo
 * state, protocol and turbo tunnel count. Handle normalises the argument: missing or blank means
 * display only, "on" or "off" means set, and anything else returns 1. Setting requires the
 * protocol to be Auto or LightwayUdp and the connection to be NotConnected; either failure returns
 * 1 before anything changes. Any exception also returns 1; success returns 0.
 */
using System;
using System.CommandLine;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers
{
    internal class LightwayTurboHandler : ILightwayTurboHandler
    {
        private readonly IAppServiceClientFactory _appServiceClientFactory;
        private readonly ILogger<LightwayTurboHandler> _logger;

        public LightwayTurboHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<LightwayTurboHandler> logger)
        {
            _appServiceClientFactory = appServiceClientFactory;
            _logger = logger;
        }

        public async Task<int> Handle(string? value)
        {
            _logger.LogInformation("Starting lightway turbo handler");
            try
            {
                _logger.LogDebug("Creating App Service client");
                var client = _appServiceClientFactory.GetClient();

                string? message;
                // Lowercase then trim, so null or whitespace becomes "" and " ON " becomes "on";
                // the original text is kept for the error, e.g. " yes " prints "Invalid value:
                // yes.".
                string? valueCheck = value == null ? "" : value.ToLower().Trim();
                bool shouldSet;
                switch (valueCheck)
                {
                    case "":
                        shouldSet = false;
                        break;
                    case "on":
                    case "off":
                        shouldSet = true;
                        break;
                    default:
                        message = "Invalid value: " + (value?.Trim() ?? string.Empty) + ".";
                        _logger.LogError(message);
                        Console.WriteLine(message);
                        return 1;
                }

                if (shouldSet)
                {
                    // Only the Protocol parameter is requested, so index 0 of the reply is read as
                    // that protocol.
                    var parameter = client.GetParameters(new GetParametersRequest
                    {
                        Parameters = { ParameterName.Protocol }
                    }).Parameters[0];
                    if (!parameter.Protocol.IsOneOf(Protocol.Auto, Protocol.LightwayUdp))
                    {
                        _logger.LogError("Protocol needs to be auto or lightwayudp to modify lightway turbo.");
                        Console.WriteLine("Protocol needs to be auto or lightwayudp to modify lightway turbo.");
                        return 1;
                    }

                    _logger.LogDebug("Getting current connection state from App Service");
                    ConnectionStateReply reply = await client.GetConnectionStateAsync(new ConnectionStateRequest());
                    // A null reply or state also fails this check, so setting is refused unless
                    // NotConnected is actually reported.
                    if (reply?.State?.Status != ConnectionState.Types.Status.NotConnected)
                    {
                        _logger.LogError("Not in NotConnected state");
                        Console.WriteLine("Please disconnect first");
                        return 1;
                    }

                    // EnableLightwayTurbo is true only for "on"; "off" is the sole other value
                    // that reaches here.
                    client.SetParameters(new SetParametersRequest
                    {
                        Parameters = { new Parameter { EnableLightwayTurbo = (valueCheck == "on") } }
                    });
                }

                // The reply is read by position: index 0 as turbo, 1 as protocol, 2 as tunnel
                // count, following the order of the names listed here.
                var request = new GetParametersRequest
                {
                    Parameters =
                    {
                        ParameterName.EnableLightwayTurbo,
                        ParameterName.Protocol,
                        ParameterName.PkfTunnels
                    }
                };
                var lightwayTurbo = client.GetParameters(request).Parameters[0].EnableLightwayTurbo ? "Enabled" : "Disabled";
                _logger.LogInformation("Lightway Turbo is " + lightwayTurbo);
                Console.WriteLine("Lightway Turbo is " + lightwayTurbo);
                // Each value below comes from a separate GetParameters call with the same request,
                // so each print reflects the service at the time of its own call.
                Protocol? protocol = client.GetParameters(request).Parameters[1].Protocol;
                _logger.LogInformation($"Protocol is {protocol}");
                Console.WriteLine($"Protocol is {protocol}");
                int? turboTunnels = client.GetParameters(request).Parameters[2].PkfTunnels;
                _logger.LogInformation($"Number of Turbo tunnels is {turboTunnels}");
                Console.WriteLine($"Number of Turbo tunnels is {turboTunnels}");

                return 0;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.StackTrace);
                Console.WriteLine("Unable to get/set lightway turbo, please try again");
                return 1;
            }
        }
    }
}
