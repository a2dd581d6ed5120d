/*
 * Reads or changes the preferred connection protocol through the App Service client and prints the
 * protocol the service reports. An empty or null argument only queries. A recognised name first
 * requires the NotConnected state, then writes the new protocol and reads it back, so the output
 * reflects the stored value. Returns 0 on success and 1 for an unknown name, a state other than
 * NotConnected, or any exception.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers;

public class ProtocolHandler : IProtocolHandler
{
    private readonly IAppServiceClientFactory _appServiceClientFactory;
    private readonly ILogger<ProtocolHandler> _logger;

    public ProtocolHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<ProtocolHandler> logger)
    {
        _appServiceClientFactory = appServiceClientFactory;
        _logger = logger;
    }


    public async Task<int> Handle(string? protocol)
    {
        _logger.LogInformation("\nStarting Protocol");
        // Auto is only a starting value, since each setting case assigns newProtocol explicitly.
        var newProtocol = Protocol.Auto;
        var setProtocol = true;
        try
        {
            _logger.LogDebug("Creating App Service client");
            var client = _appServiceClientFactory.GetClient();

            // Normalisation lower-cases the input and strips spaces and underscores, so
            // "Lightway_UDP" becomes "lightwayudp" and "OpenVPN TCP" becomes "openvpntcp". Null
            // maps to the query-only empty case.
            switch (protocol?.ToLower().Replace(" ", "").Replace("_", "") ?? "")
            {
                case "":
                    // No value was supplied. Just report the current protocol
                    setProtocol = false;
                    break;
                case "auto":
                    newProtocol = Protocol.Auto;
                    break;
                case "lightwayudp":
                    newProtocol = Protocol.LightwayUdp;
                    break;
                case "lightwaytcp":
                    newProtocol = Protocol.LightwayTcp;
                    break;
                // Bare udp and tcp select the OpenVPN variants, not the Lightway ones.
                case "udp":
                case "openvpnudp":
                    newProtocol = Protocol.OpenVpnUdp;
                    break;
                case "tcp":
                case "openvpntcp":
                    newProtocol = Protocol.OpenVpnTcp;
                    break;
                case "wireguard":
                    newProtocol = Protocol.WireGuard;
                    break;
                default:
                    _logger.LogError($"Invalid protocol: {protocol.Trim()}");
                    Console.WriteLine($"Invalid protocol: {protocol.Trim()}");
                    return 1;
            }


            if (setProtocol)
            {
                _logger.LogDebug("Getting current connection state from App Service");
                var response = await client.GetConnectionStateAsync(new ConnectionStateRequest());

                // A null reply, a null State or any status other than NotConnected blocks the
                // change.
                if (response == null || response.State?.Status != ConnectionState.Types.Status.Notconnected)
                {
                    _logger.LogError("Not in NotConnected state");
                    Console.WriteLine("Please disconnect first");
                    return 1;
                }

                var setProtocolRequest = new SetParametersRequest()
                {
                    Parameters = { new Parameter() { Protocol = newProtocol } }
                };

                client.SetParameters(setProtocolRequest);
            }

            var protocolRequest = new GetParametersRequest();
            protocolRequest.Parameters.Add(ParameterName.Protocol);
            // Prints the enum member name, for example OpenVpnTcp, taken from the first returned
            // parameter.
            var currentProtocol = client.GetParameters(protocolRequest).Parameters[0].Protocol.ToString();
            _logger.LogInformation($"Preferred Protocol is {currentProtocol}");
            Console.WriteLine($"Preferred Protocol is {currentProtocol}");
            return 0;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex.StackTrace);
            Console.WriteLine("Unable to get/set Protocol, please try again");
            return 1;
        }
    }
}
