/*
 * Asks the VPN session whether this device may connect, keeps a heartbeat running while the
 * connection is allowed, and reports disconnection with retries. PermittedToConnectAsync waits a
 * fixed delay, cancels the previous heartbeat source and replaces it, then races the permission
 * request against a timeout. Only a granted answer starts the heartbeat loop. DisconnectedAsync
 * cancels the shared source before reporting, which ends the loop's wait. Cancellation, timeout
 * and any exception all default to allowing the connection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Xc;
using System.Diagnostics.CodeAnalysis;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class DeviceConnectionLimitHelper : IDeviceConnectionLimitHelper
    {
        /// <summary>
        /// Delay in milliseconds before each permission check. Cancelling the caller's token during
        /// this wait ends the check early.
        /// </summary>
        private const int _apiWaitTime = 5000;
        /// <summary>
        /// Upper bound on waiting for the permission reply. A reply slower than two minutes is
        /// treated as allowed, and no heartbeat is started.
        /// </summary>
        private readonly TimeSpan _apiCallTimeout = TimeSpan.FromMinutes(2);
        private const int _disconnectMaximumRetryCount = 3;

        private readonly ILogger<DeviceConnectionLimitHelper> _logger;
        private readonly IVpnSession _vpnSession;
        /// <summary>
        /// Shared by the permission check, the heartbeat loop and DisconnectedAsync. It is replaced
        /// on every permission check, so cancellation applies to the instance that is current at
        /// that moment.
        /// </summary>
        private CancellationTokenSource _heartbeatCancellationTokenSource = new CancellationTokenSource();


        public TimeSpan HeartbeatInterval { get; set; } = TimeSpan.FromMinutes(5);

        public DeviceConnectionLimitHelper(ILogger<DeviceConnectionLimitHelper> logger, IXcClientManager manager)
        {
            _logger = logger;
            _vpnSession = manager.GetClient().CreateVpnSession();
        }

        public async Task<bool> PermittedToConnectAsync(CancellationToken token)
        {
            try
            {
                // If the token is cancelled here, TaskCanceledException goes to the catch below
                // and the method returns true.
                await Task.Delay(_apiWaitTime, token);
                _heartbeatCancellationTokenSource?.Cancel();
                _heartbeatCancellationTokenSource = new CancellationTokenSource();
                if (!token.IsCancellationRequested)
                {
                    _logger.LogDebug("Checking Api for permission to Connect");
                    var requestPermissionTask = _vpnSession.RequestPermissionToConnectAsync();
                    // The timeout task also completes when the token is cancelled, so WhenAny
                    // returns it and the method returns true without a heartbeat.
                    var taskCancelled = Task.Delay(_apiCallTimeout, token);
                    var completedTask = await Task.WhenAny(taskCancelled, requestPermissionTask);
                    if (completedTask == taskCancelled)
                    {
                        _logger.LogInformation("User has disconnected, or starting a new connection. Returning without starting heartbeat.");
                        return true;
                    }
                    _logger.LogInformation($"Permitted to connect: {requestPermissionTask.Result}");
                    // The inner Result flag decides the answer. Only true starts the heartbeat.
                    var success = requestPermissionTask.Result.Result;
                    if (success)
                    {
                        BeginHeartbeat();
                    }
                    return success;
                }
            }
            catch (TaskCanceledException)
            {
                _logger.LogInformation("User Cancelled task while preparing to call API");
            }
            catch (Exception e)
            {
                _logger.LogWarning($"Unable to get connection limit API {e}");
            }

            // default to allow connection on exception
            return true;
        }

        /// <summary>
        /// Makes up to three attempts, each 100 ms apart. A null reason counts as success. Two
        /// non-null reasons followed by a null one give true after three calls, and three non-null
        /// reasons give false.
        /// </summary>
        public async Task<bool> DisconnectedAsync()
        {
            _heartbeatCancellationTokenSource.Cancel();
            var retryCount = 0;
            var success = false;

            while (!success && retryCount < _disconnectMaximumRetryCount)
            {
               await Task.Delay(100);
               var reason = await _vpnSession.DisconnectedAsync();

                success = reason == null;
                _logger.LogInformation($"Disconnected:{success}, Reason: {reason}");

                retryCount++;
            }

            return success;
        }

        /// <summary>
        /// Runs without being awaited. It sends one heartbeat immediately and then one after each
        /// HeartbeatInterval (five minutes by default) until the current source is cancelled.
        /// </summary>
        private void BeginHeartbeat()
        {
            Task.Run(async () =>
            {
                while (!_heartbeatCancellationTokenSource.IsCancellationRequested)
                {
                    _vpnSession.Heartbeat();
                    try
                    {
                        // When cancelled, the delay throws and is logged. The loop condition then
                        // sees the cancellation and exits.
                        await Task.Delay(HeartbeatInterval, _heartbeatCancellationTokenSource.Token);
                    }
                    catch (TaskCanceledException)
                    {
                        _logger.LogInformation("Stopped sending heartbeat API call");
                    }
                }
            });
        }
    }
}
