/*
 * Fetches a diagnostics report from the App Service over its gRPC client and prints the reply's
 * message to the console. Handle returns an exit code: 0 after printing, or 1 when creating the
 * client or the call throws, in which case the stack trace is logged and a retry hint is printed.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers
{
    public class DiagnosticsHandler : IDiagnosticsHandler
    {
        private readonly IAppServiceClientFactory _appServiceClientFactory;
        private readonly ILogger<DiagnosticsHandler> _logger;

        public DiagnosticsHandler(IAppServiceClientFactory appServiceClientFactory, ILogger<DiagnosticsHandler> logger)
        {
            _appServiceClientFactory = appServiceClientFactory;
            _logger = logger;
        }

        public async Task<int> Handle()
        {
            _logger.LogInformation("\nStarting Diagnostics");

            try
            {
                _logger.LogDebug("Creating App Service client");
                var client = _appServiceClientFactory.GetClient();

                _logger.LogDebug("Getting diagnostics from App Service");
                var reply = await client.GetDiagnosticsAsync(new DiagnosticsRequest());

                // The blank line separates the report from any earlier console output.
                Console.WriteLine("");
                Console.WriteLine(reply.Message);

                _logger.LogInformation("Done");
                return 0;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.StackTrace);
                Console.WriteLine("Unable to get diagnostics, please try again");
                return 1;
            }
        }
    }
}
