/*
 * Asks the App Service to sign out, prints a short result, and maps the reply's error message to
 * an exit code.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers;

public class SignOutHandler : ISignOutHandler
{
    private readonly IAppServiceClientFactory _serviceClientFactory;
    private readonly ILogger<SignOutHandler> _logger;

    public SignOutHandler(IAppServiceClientFactory serviceClientFactory,
        ILogger<SignOutHandler> logger)
    {
        _serviceClientFactory = serviceClientFactory;
        _logger = logger;
    }

    public Task<int> Handle()
    {
        _logger.LogInformation("\nStarting SignOut");
        // The call is synchronous and is not wrapped in a try block, so client exceptions
        // propagate. The exit code is returned as an already completed task.
        var response = _serviceClientFactory.GetClient().SignOut(new SignOutRequest());
        var isSuccess = string.IsNullOrEmpty(response.ErrorMessage);
        if (isSuccess)
        {
            _logger.LogInformation("Signed out");
            Console.WriteLine("Signed out");
        }
        else
        {
            // The service's error text goes only to the log, while the console gets a generic
            // message.
            _logger.LogError(response.ErrorMessage);
            Console.WriteLine("Unable to sign out");
        }

        return Task.FromResult(isSuccess ? 0 : 1);
    }
}
