/*
 * Reads or changes the network lock setting through the App Service client and prints the
 * resulting state. With no argument it only queries. With an on/off style argument it first checks
 * that the service reports NotConnected, then writes the new flag, then reads the flag back, so
 * the printed state is whatever the service holds after the write. The returned integer is the
 * exit code: 0 on success, and 1 for invalid input, a state other than NotConnected, or any
 * exception.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers;

public class NetworkLockHandler : INetworkLockHandler
{
    private readonly IAppServiceClientFactory _appServiceClientFactory;
    private readonly ILogger<NetworkLockHandler> _logger;

    public NetworkLockHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<NetworkLockHandler> logger)
    {
        _appServiceClientFactory = appServiceClientFactory;
        _logger = logger;
    }

    public async Task<int> Handle(string? value)
    {
        _logger.LogInformation("\nStarting NetworkLock");
        // Every setting case overwrites enable, and only the empty case clears setValue.
        var enable = true;
        var setValue = true;
        
        try
        {
            _logger.LogDebug("Creating App Service client");
            var client = _appServiceClientFactory.GetClient();

            // Input is lower-cased and then trimmed, so " OFF " becomes "off", and a null argument
            // maps to the empty case. "default" is treated the same as on.
            switch (value?.ToLower().Trim() ?? "")
            {
                case "":
                    // No value was supplied. Just report the state of network lock
                    setValue = false;
                    break;
                case "on":
                case "true":
                case "default":
                    enable = true;
                    break;
                case "off":
                case "false":
                    enable = false;
                    break;
                default:
                    _logger.LogError($"Invalid value: {value.Trim()}");
                    Console.WriteLine($"Invalid value: {value.Trim()}");
                    return 1;
            }

            if (setValue)
            {
                _logger.LogDebug("Getting current connection state from App Service");
                var response = await client.GetConnectionStateAsync(new ConnectionStateRequest());

                // A null reply, a null State or any status other than NotConnected refuses the
                // change before anything is written.
                if (response == null || response.State?.Status != ConnectionState.Types.Status.Notconnected)
                {
                    _logger.LogError("Not in NotConnected state");
                    Console.WriteLine("Please disconnect first");
                    return 1;
                }
                
                var setlockRequest = new SetParametersRequest()
                {
                    Parameters = { new Parameter() { NetworkLockEnabled = enable } }
                };

                client.SetParameters(setlockRequest);
            }

            var lockRequest = new GetParametersRequest();
            lockRequest.Parameters.Add(ParameterName.NetworkLockEnabled);
            // Parameters[0] is read as the reply to the single requested name. The printed text
            // comes from the service's stored value, not from the enable flag.
            var state = client.GetParameters(lockRequest).Parameters[0].NetworkLockEnabled ? "Enabled" : "Disabled";
            _logger.LogInformation($"Network Lock is {state}");
            Console.WriteLine($"Network Lock is {state}");
            return 0;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex.StackTrace);
            Console.WriteLine("Unbale to get/set Network Lock, please try again");
            return 1;
        }
    }
}
