/*
 * Runs a background loop that asks the client library to refresh itself once the client is past
 * its startup states. BeginRefreshLoop starts the loop on a thread-pool task and returns at once.
 * Each new loop cancels the previous one through the shared _cancellationTokenSource, and a loop
 * ends when the adapter reports it is stopping or its token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Configuration;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    public class SharedLibraryRefreshCaller : ISharedLibraryRefreshCaller
    {
        private readonly ILogger<SharedLibraryRefreshCaller> _logger;

        private CancellationTokenSource _cancellationTokenSource;
        private readonly TimeSpan _prodRefreshPeriod = TimeSpan.FromMinutes(10);
        private readonly TimeSpan _defaultRoboRefreshPeriod = TimeSpan.FromSeconds(10);


        public SharedLibraryRefreshCaller(ILogger<SharedLibraryRefreshCaller> logger)
        {
            _logger = logger;
        }

        public void BeginRefreshLoop(IWindowsClientAdapter clientAdapter)
        {
            Task.Run(() => BeginLoop(clientAdapter));
        }

        private void BeginLoop(IWindowsClientAdapter clientAdapter)
        {
            _cancellationTokenSource?.Cancel();

            _cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = _cancellationTokenSource.Token;

            //AppSettings should have already been loaded to change this if it needs to be changed.
            ApiEndpointOptions currentSettings = clientAdapter.CurrentEnvironmentOptions;
            // Production, compared case-insensitively, always uses 10 minutes. Other environments
            // take a non-zero RefreshInterval as seconds and fall back to 10 seconds for zero, so
            // RefreshInterval 30 gives a 30 s period.
            TimeSpan roboPeriod = currentSettings.RefreshInterval != 0
                ? TimeSpan.FromSeconds(currentSettings.RefreshInterval)
                : _defaultRoboRefreshPeriod;
            TimeSpan refreshPeriod = currentSettings.Environment.ToLower()
                                     == EnvironmentName.Production.ToLower()
                ? _prodRefreshPeriod
                : roboPeriod;

            _logger.LogInformation($"Starting refresh loop of interval {refreshPeriod}");

            while (!clientAdapter.IsStopping && !cancellationToken.IsCancellationRequested)
            {
                // The wait comes before the first refresh as well as between refreshes. Cancelling
                // the token wakes it early, and the rest of the body still runs once before the
                // loop condition is checked again.
                cancellationToken.WaitHandle.WaitOne(refreshPeriod);

                //Attempt to refresh only when in one of these states
                //After the daemon completely loads in the installer, we've noticed
                //a constant stream of ANR issues triggering constantly - likely from
                //this refresh process happening in robo tests.
                _logger.LogDebug("Attempt refresh of client library ");
                // Uninitialized, Initializing and Activating skip this round, and any other state
                // counts as ready.
                bool isReadyOrActive = clientAdapter.ActivationState() switch
                {
                    ActivationState.Uninitialized or ActivationState.Initializing or ActivationState.Activating => false,
                    _ => true
                };

                if (!isReadyOrActive)
                    continue;

                // Exceptions are logged and swallowed, so one failed refresh does not end the
                // loop.
                try
                {
                    _logger.LogDebug("Client Active. Refreshing....");
                    clientAdapter.MaybeRefresh(RefreshType.Routine);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Error refreshing");
                }
            }
        }
    }
}
