/*
 * Classifies internet access as disconnected, unknown, captive or available, and raises
 * StateChanged only when that class changes. GetStateAsync runs the probes in a fixed order and
 * stops at the first failure. RefreshState runs those checks one at a time under a lock and
 * compares the reading with the last reported value. Refreshes come from a background loop,
 * started once by Start and repeating every 15 seconds, and from every network-change event.
 * Dispose cancels the token source, which ends the loop and cancels any HTTP check in flight.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.SystemService.Implementation.Services
{
    public class InternetReachabilityService : IInternetReachabilityService
    {
        private readonly ILogger<InternetReachabilityService> _logger;
        private readonly IConnectivityChecks _connectivityChecks;
        private CancellationTokenSource _cts;
        private readonly TimeSpan _loopTimer = TimeSpan.FromSeconds(15);
        private readonly object _serviceStartLock = new object();
        private readonly object _internetCheckLoopLock = new object();
        /// <summary>
        /// Starts at the enum's default value, so a first reading equal to that default raises no
        /// event.
        /// </summary>
        private InternetConnectivityState _lastResult = default;

        public InternetReachabilityService(
            ILogger<InternetReachabilityService> logger,
            IConnectivityChecks connectivityChecks,
            INetworkChangeService networkChangeService)
        {
            _logger = logger;
            _connectivityChecks = connectivityChecks;
            // The new network info is ignored; any network change just triggers a fresh
            // reachability check.
            networkChangeService.NetworkChanged += ignoredNetworkInfo => { RefreshState(); };
        }

        public event Action<InternetConnectivityState> StateChanged;

        /// <summary>
        ///     Perform internet reachability checks and notify attached stream
        /// </summary>
        public void RefreshState()
        {
            lock (_internetCheckLoopLock)
            {
                // Blocks on the async checks while holding the lock. Triggers from the loop and
                // from network events therefore run one at a time, and each compares against the
                // latest _lastResult.
                var state = GetStateAsync().Result;
                if (state == _lastResult)
                {
                    return;
                }

                _lastResult = state;
                StateChanged?.Invoke(state);
            }
        }

        public async Task<InternetConnectivityState> GetStateAsync()
        {
            var connected = _connectivityChecks.HasInternet();
            if (!connected)
            {
                return InternetConnectivityState.InternetConnectivityStateDisconnected;
            }

            if (!await _connectivityChecks.DnsWorkingAsync())
            {
                return InternetConnectivityState.InternetConnectivityStateUnknown;
            }

            // Before Start there is no shared source, so a fresh one is used whose token is never
            // cancelled. After Start, Dispose can cancel the request.
            var cts = _cts ?? new CancellationTokenSource();
            var result = await _connectivityChecks.HttpRequestWorkingAsync(cts.Token);
            if (result == null)
            {
                return InternetConnectivityState.InternetConnectivityStateUnknown;
            }

            // A wrong HTTP body is reported as captive, while a request that failed outright stays
            // unknown.
            return result.Value
                ? InternetConnectivityState.InternetConnectivityStateAvailable
                : InternetConnectivityState.InternetConnectivityStateCaptive;
        }

        public void Start()
        {
            lock (_serviceStartLock)
            {
                // A second Start throws even after Dispose, because _cts stays set.
                if (_cts != null)
                {
                    var errorMsg = "Cannot start service multiple times";
                    _logger.LogError(errorMsg);
                    throw new InvalidOperationException(errorMsg);
                }

                _cts = new CancellationTokenSource();
            }
            
            _logger.LogInformation("Starting InternetReachabilityService");
            Task.Run(CheckLoopAsync);
        }

        public void Dispose()
        {
            _logger.LogInformation("Stopping InternetReachabilityService");
            _cts?.Cancel();
        }

        private async Task CheckLoopAsync()
        {
            // Cancellation is seen only between passes and the delay ignores the token. After
            // Dispose, the loop may therefore wait out up to 15 seconds before it ends.
            while (!_cts.Token.IsCancellationRequested)
            {
                try
                {
                    RefreshState();

                    await Task.Delay(_loopTimer);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error in reachability loop");
                    // When a pass throws, the loop retries after one second instead of the full
                    // interval.
                    await Task.Delay(1000);
                }
            }
        }
    }
}
