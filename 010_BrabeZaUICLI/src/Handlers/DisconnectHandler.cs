/*
 * Asks the App Service to disconnect the VPN, then waits up to 30 seconds for a streamed
 * connection state of NotConnected before reporting success. Handle first reads the current state
 * and returns early when already disconnected. Otherwise it opens a managed subscription to the
 * state stream, whose replies complete a TaskCompletionSource through a local handler, sends the
 * Disconnect call and awaits that source. Exit codes are 0 for disconnected, 1 for any exception
 * and 2 for a timeout. The finally block detaches the handler and disposes the subscription on
 * every path that created it.
 */
using System;
using System.CommandLine;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.Service;
using BrabeZa.Common.Shared.Threading;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers
{
    public class DisconnectHandler : IDisconnectHandler
    {
        /// <summary>
        /// Milliseconds passed to HasTimedOut: 30 * 1000 = 30000, i.e. 30 seconds.
        /// </summary>
        private const int Timeout = 30 * 1000;

        private readonly IAppServiceClientFactory _appServiceClientFactory;
        private readonly IManagedSubscriptionFactory _managedSubscriptionFactory;
        private readonly ILogger<DisconnectHandler> _logger;

        public DisconnectHandler(IAppServiceClientFactory appServiceClientFactory, IManagedSubscriptionFactory managedSubscriptionFactory, ILogger<DisconnectHandler> logger)
        {
            this._appServiceClientFactory = appServiceClientFactory ?? throw new ArgumentNullException(nameof(appServiceClientFactory));
            this._managedSubscriptionFactory = managedSubscriptionFactory ?? throw new ArgumentNullException(nameof(managedSubscriptionFactory));
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<int> Handle()
        {
            _logger.LogInformation("\nStarting Disconnect");
            IManagedSubscription<ConnectionStateReply>? subscription = null;

            // Shared between the local handler, which completes it from subscription callbacks,
            // and the wait below; the null result only signals that NotConnected was seen.
            TaskCompletionSource<object?> completionSource = new TaskCompletionSource<object?>();

            void HandleConnectionState(ConnectionStateReply reply)
            {
                // The null-conditional access lets an empty reply or state be ignored. A second
                // NotConnected reply after completion is ignored.
                if (reply?.State?.Status == ConnectionState.Types.Status.NotConnected)
                {
                    completionSource.TrySetResult(null);
                }
            }

            try
            {
                _logger.LogDebug("Creating App Service client");
                var client = _appServiceClientFactory.GetClient();

                _logger.LogDebug("Getting current connection state from App Service");
                var reply = await client.GetConnectionStateAsync(new ConnectionStateRequest());
                var state = reply?.State;
                // A NotConnected state whose reason is Interrupted does not count as disconnected,
                // so the code still issues Disconnect and waits; a null reply or state also falls
                // through to that path.
                if (state is { Status: ConnectionState.Types.Status.NotConnected, Reason: not ConnectionState.Types.Reason.Interrupted })
                {
                    _logger.LogInformation("Already not connected");
                    Console.WriteLine("Disconnected");
                    return 0;
                }

                _logger.LogDebug("Subscribing to connection state updates");
                // Subscribing and starting before calling Disconnect means the handler is already
                // attached when the state changes in response.
                subscription = _managedSubscriptionFactory.Create(
                    "AppService->ConnectionState",
                    () => client.GetConnectionStateStream(new ConnectionStateRequest())
                );
                subscription.NewReply += HandleConnectionState;
                subscription.Start();

                _logger.LogDebug("Calling Disconnect RPC method");
                client.Disconnect(new DisconnectRequest());

                _logger.LogDebug("Waiting for NotConnected state");
                // A true result means the 30-second wait ended before the handler completed the
                // source; the handler stays attached until finally runs.
                var didTimeOut = await completionSource.Task.HasTimedOut(Timeout);
                if (didTimeOut)
                {
                    _logger.LogError("VPN was not disconnected within timeout");
                    Console.WriteLine("Timed out, please try again");
                    return 2;
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(exception.StackTrace);
                Console.WriteLine("Unable to disconnect, please try again");
                return 1;
            }
            finally
            {
                if (subscription != null)
                {
                    subscription.NewReply -= HandleConnectionState;
                    subscription.Dispose();
                }
            }

            _logger.LogInformation("Disconnected");
            Console.WriteLine("Disconnected");
            return 0;
        }
    }
}
