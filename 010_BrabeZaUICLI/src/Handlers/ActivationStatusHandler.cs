/*
 * Prints the app service's current activation state, fetched with one blocking RPC, to the log and
 * to the console.
 */
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    public class ActivationStatusHandler : IActivationStatusHandler
    {
        private readonly IAppServiceClientFactory _serviceClientFactory;
        private readonly ILogger<ActivationStatusHandler> _logger;

        /// <summary>
        /// Constructor for the ActivationStatus class.
        /// </summary>
        public ActivationStatusHandler(IAppServiceClientFactory serviceClientFactory, ILogger<ActivationStatusHandler> logger)
        {
            _serviceClientFactory = serviceClientFactory;
            _logger = logger;
        }

        /// <summary>
        /// Runs synchronously and always completes with exit code 0; only the state is printed, not
        /// the reason.
        /// </summary>
        public Task<int> Handle()
        {
            _logger.LogInformation("\nStarting Activation Status");

            var client = _serviceClientFactory.GetClient();
            var reply = client.GetActivationState(new ActivationStateRequest());

            _logger.LogInformation($"Activation status is {reply.ActivationState}");
            // The console gets the bare enum name, for example LoggedIn.
            Console.WriteLine($"{reply.ActivationState}");

            return Task.FromResult(0);
        }
    }
}
