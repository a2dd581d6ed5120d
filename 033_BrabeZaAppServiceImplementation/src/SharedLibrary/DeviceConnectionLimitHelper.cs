/*
 * Asks the VPN session whether this device may connect and, when permitted, keeps sending
 * heartbeats on a background loop. One CancellationTokenSource is shared. PermittedToConnectAsync
 * cancels and replaces it before each check, BeginHeartbeat captures its token, and
 * DisconnectedAsync cancels it before reporting the disconnect with retries. Delays, timeouts,
 * cancellation and exceptions in the permission check all resolve to true, so only an explicit
 * false from the API blocks connecting.
 */
using BrabeZa.Common;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class DeviceConnectionLimitHelper : IDeviceConnectionLimitHelper, IDisposable
    {
        private readonly ILogger<DeviceConnectionLimitHelper> _logger;
        private readonly IVpnSession _vpnSession;
        /// <summary>
        /// Milliseconds to wait before the permission request is sent.
        /// </summary>
        private const int _apiWaitTime = 5000;
        private const int _disconnectMaximumRetryCount = 3;
        
        private CancellationTokenSource _heartbeatCancellationTokenSource;
        private readonly TimeSpan _apiCallTimeout = TimeSpan.FromMinutes(2);

        public TimeSpan HeartbeatInterval { get; set; } = TimeSpan.FromMinutes(5);

        public DeviceConnectionLimitHelper(ILogger<DeviceConnectionLimitHelper> logger, IXcClientManager manager, IFactory<CancellationTokenSource> ctsTokenFactory)
        {
            _logger = logger;
            var client = manager.GetClient();
            _vpnSession = client.CreateVpnSession();
            // Falls back to a fresh source when the factory returns null, so the unguarded Cancel
            // in DisconnectedAsync has an instance.
            _heartbeatCancellationTokenSource = ctsTokenFactory.Create() ?? new CancellationTokenSource();
        }

        public async Task<bool> PermittedToConnectAsync(CancellationToken token)
        {
            try
            {
                //Wait for the main API call to finish before requesting a new token
                await Task.Delay(_apiWaitTime, token);
                // Cancelling the current source stops the heartbeat loop from an earlier
                // connection; the new source is the one a later BeginHeartbeat captures.
                _heartbeatCancellationTokenSource?.Cancel();
                _heartbeatCancellationTokenSource = new CancellationTokenSource();


                if (!token.IsCancellationRequested)
                {
                    _logger.LogDebug("Checking Api for permission to Connect");

                    var requestPermissionTask = _vpnSession.RequestPermissionToConnectAsync();
                    // This delay either finishes after two minutes or ends as cancelled when token
                    // is cancelled; in both cases WhenAny returns it first and the method returns
                    // true without a result.
                    var taskCancelled = Task.Delay(_apiCallTimeout, token);

                    if (await Task.WhenAny(taskCancelled, requestPermissionTask) == taskCancelled)
                    {
                        _logger.LogInformation("User has disconnected, or starting a new connection. Returning without starting heartbeat.");
                        return true;
                    }

                    _logger.LogInformation($"Permitted to connect: {requestPermissionTask.Result}");

                    // The request task has already completed here, so Result does not block; the
                    // response's own Result is the permission flag.
                    var result = requestPermissionTask.Result.Result;

                    if (result)
                    {
                        BeginHeartbeat();
                    }
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                _logger.LogInformation("User Cancelled task while preparing to call API");
            }
            catch (Exception ex)
            {
                _logger.LogWarning($"Unable to get connection limit API {ex}");
            }

            return true;
        }

        public async Task<bool> DisconnectedAsync()
        {
            // Cancelling makes the heartbeat loop's pending delay end with TaskCanceledException,
            // after which the loop exits.
            _heartbeatCancellationTokenSource.Cancel();
            int retryCount = 0;
            bool disconnectedSuccessfully = false;

            // Up to three attempts are made, and a null reason counts as success; for example,
            // reasons on the first two calls and none on the third returns true, while three
            // reasons returns false.
            while (!disconnectedSuccessfully && retryCount < _disconnectMaximumRetryCount)
            {
                //add delay to let any Heartbeat call finish before disconnecting
                await Task.Delay(100);
                var reason = await _vpnSession.DisconnectedAsync();
                disconnectedSuccessfully = !reason.HasValue;
                _logger.LogInformation($"Disconnected:{disconnectedSuccessfully}, Reason: {reason}");
                retryCount++;
            }

            return disconnectedSuccessfully;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _heartbeatCancellationTokenSource?.Dispose();
            }
        }

        private void BeginHeartbeat()
        {
            var heartbeatToken = _heartbeatCancellationTokenSource.Token;
            //discard unawaited result since we intend not to block here
            _ = Task.Run(async () =>
            {
                // The loop keeps the token it started with, so replacing the source after
                // cancellation does not keep this loop running.
                while (!heartbeatToken.IsCancellationRequested)
                {
                    // A heartbeat is sent before the first wait, so one goes out as soon as
                    // permission is granted and then one per HeartbeatInterval.
                    _vpnSession.Heartbeat();
                    try
                    {
                        await Task.Delay(HeartbeatInterval, heartbeatToken);
                    }
                    catch (TaskCanceledException)
                    {
                        // After the cancellation is caught, the while condition sees the cancelled
                        // captured token and ends the loop.
                        _logger.LogInformation("Stopped sending heartbeat API call");
                    }
                }
            });
        }
    }
}
