/*
 * Runs a background loop that refreshes the client library at intervals while the client is not
 * uninitialized or activating. BeginRefreshLoop starts the loop on a long-running task, and each
 * new loop cancels the previous one through the shared _cancellationTokenSource. On each pass the
 * loop reads the stored access token's JWT expiry and compares it with ITimeService. If the token
 * has expired it starts a credential fetch, and it then calls MaybeRefresh. Errors are logged and
 * the loop carries on.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.System;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class SharedLibraryRefreshCaller : ISharedLibraryRefreshCaller
    {
        private readonly ILogger<SharedLibraryRefreshCaller> _logger;
        private readonly ITimeService _timeService;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Wait between passes for every environment except Robohydra.
        /// </summary>
        private readonly TimeSpan _prodRefreshPeriod = TimeSpan.FromMinutes(10);
        /// <summary>
        /// Fallback period for Robohydra when the endpoint options give a RefreshInterval of 0.
        /// </summary>
        private readonly TimeSpan _defaultRoboRefreshPeriod = TimeSpan.FromSeconds(10);

        public SharedLibraryRefreshCaller(ILogger<SharedLibraryRefreshCaller> logger,
            ITimeService timeService)
        {
            _logger = logger;
            _timeService = timeService;
        }

        // this is extracted to a method to make mocking easier
        public void BeginRefreshLoop(IWindowsClientAdapter clientAdapter)
        {
            // it is important to use LongRunning otherwise this thread will sit in a vm threadpool and cause no end of mischief
            Task.Factory.StartNew(() => BeginLoop(clientAdapter), TaskCreationOptions.LongRunning);
        }

        private void BeginLoop(IWindowsClientAdapter clientAdapter)
        {
            // Cancelling the previous source wakes the older loop from its WaitOne so that it sees
            // cancellation and exits. This loop keeps its own token, so later replacement of the
            // field does not stop it until it is cancelled in turn.
            _cancellationTokenSource?.Cancel();
            var myCancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = myCancellationTokenSource.Token;
            _cancellationTokenSource = myCancellationTokenSource;

            ApiEndpointOptions endpointOptions = clientAdapter.CurrentEnvironmentOptions;

            // A RefreshInterval of 30 gives 30 seconds, and 0 gives 10 seconds. This period
            // applies only when Environment equals Robohydra, ignoring case; any other environment
            // waits 10 minutes.
            var refreshPeriod = endpointOptions.RefreshInterval != 0
                ? TimeSpan.FromSeconds(endpointOptions.RefreshInterval)
                : _defaultRoboRefreshPeriod;
            var loopPeriod = endpointOptions.Environment.Equals("Robohydra", StringComparison.InvariantCultureIgnoreCase)
                ? refreshPeriod
                : _prodRefreshPeriod;

            _logger.LogInformation($"Starting refresh loop of interval {loopPeriod}");

            // Both conditions are checked once per pass, after each wait.
            while (!clientAdapter.IsStopping && !cancellationToken.IsCancellationRequested)
            {
                _logger.LogDebug("Attempt refresh of client library ");

                var state = clientAdapter.ActivationState();
                // Refresh runs in every state but the ones before the client is set up (the older copy of this loop
                // skips Uninitialized, Initializing and Activating).
                if (state != ActivationState.Uninitialized
                    && state != ActivationState.Activating)
                {
                    try
                    {
                        _logger.LogDebug("Client Active. Refreshing....");

                        // Check if the access token is expired
                        ICredentials credentials = ((IClient)clientAdapter).CopyCredentials();
                        if (credentials != null)
                        {
                            var handler = new JwtSecurityTokenHandler();
                            // ReadJwtToken only parses the token without validating it, and
                            // ValidTo comes from its expiry claim.
                            JwtSecurityToken accessToken = handler.ReadJwtToken(credentials.AccessToken);

                            if (accessToken.ValidTo.ToUniversalTime() < _timeService.UtcNow)
                            {
                                _logger.LogDebug("Local access token expired. Refreshing");
                                // The fetch is started without being awaited, so MaybeRefresh
                                // below runs straight away.
                                _ = ((IClient)clientAdapter).FetchCredentialsAsync();
                            }
                        }

						// Runs on every eligible pass, whether or not the token had expired.
						clientAdapter.MaybeRefresh(RefreshType.None);
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and the loop goes on to its wait, so one failing
                        // pass does not end refreshing.
                        _logger.LogError(ex, "Error refreshing");
                    }
                }
                // Waits for loopPeriod or until cancellation is signalled, whichever comes first.
                cancellationToken.WaitHandle.WaitOne(loopPeriod);
            }
        }
    }
}
