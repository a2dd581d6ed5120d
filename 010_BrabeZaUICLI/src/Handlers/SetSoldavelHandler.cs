/*
 * Writes the Soldavel flag to the App Service in one asynchronous call and turns the reply into an
 * exit code.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers;

public class SetSoldavelHandler : ISetSoldavelHandler
{
    private readonly IAppServiceClientFactory _appServiceClientFactory;
    private readonly ILogger<SetSoldavelHandler> _logger;

    public SetSoldavelHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<SetSoldavelHandler> logger)
    {
        _appServiceClientFactory = appServiceClientFactory;
        _logger = logger;
    }

    public async Task<int> Handle(bool enabled)
    {
        _logger.LogInformation($"Setting Soldavel to {enabled}");
        var request = new SetParametersRequest
        {
            Parameters = { new Parameter { EnableSoldavel = enabled } }
        };
        // There is no connection-state check or exception handling here, so failures from the
        // client propagate to the caller.
        var setParametersReply = await _appServiceClientFactory.GetClient().SetParametersAsync(request);
        // A null reply, or a reply with a null or empty ErrorMessage, yields 0. Any error text
        // yields 1.
        return string.IsNullOrEmpty(setParametersReply?.ErrorMessage) ? 0 : 1;
    }
}
