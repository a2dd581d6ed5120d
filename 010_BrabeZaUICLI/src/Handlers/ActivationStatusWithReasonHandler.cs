/*
 * Makes one blocking activation state query to the app service and prints both the state and its
 * reason, to the log and to the console.
 */
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace BrabeZa.UI.CLI.Handlers
{
    internal class ActivationStatusWithReasonHandler : IActivationStatusWithReasonHandler
    {
        private readonly IAppServiceClientFactory _serviceClientFactory;
        private readonly ILogger<ActivationStatusHandler> _logger;

        /// <summary>
        /// Constructor for the ActivationStatusWithReasonHandler class.
        /// </summary>
        public ActivationStatusWithReasonHandler(IAppServiceClientFactory serviceClientFactory, ILogger<ActivationStatusHandler> logger)
        {
            _serviceClientFactory = serviceClientFactory;
            _logger = logger;
        }

        /// <summary>
        /// Completes synchronously with exit code 0 whatever state or reason the app service
        /// returns.
        /// </summary>
        public Task<int> Handle()
        {
            _logger.LogInformation("\nStarting Activation Status with Reason");

            var client = _serviceClientFactory.GetClient();
            var reply = client.GetActivationState(new ActivationStateRequest());

            var status = reply.ActivationState;
            var reason = reply.Reason;

            _logger.LogInformation($"Activation status is {status} and reason is {reason}.");
            // Prints the pair as "state, reason", for example "LoggedIn, NoFailure".
            Console.WriteLine($"{status}, {reason}");

            return Task.FromResult(0);
        }
    }
}
