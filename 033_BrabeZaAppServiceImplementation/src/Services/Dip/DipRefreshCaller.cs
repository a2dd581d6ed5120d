/*
 * Keeps a background loop calling Renew on the Dip service while both Dip feature flags are on.
 * The constructor subscribes to feature changes and checks the flags once. Each check compares the
 * flags with the recorded loop state and either starts the loop through the task factory or
 * cancels its token. Renew errors are logged, and the loop waits one period before trying again.
 */
using System;
using System.Linq;
using System.Threading;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.Threading;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Services.Dip
{
    /// <summary>
    /// A small hack for the AppService to call Renew on the IDipService
    /// Not intended to be used anywhere other than AppService internally
    /// </summary>
    internal class DipRefreshCaller : IDipRefreshCaller
    {
        private readonly ILogger<DipRefreshCaller> _logger;
        private readonly ITaskFactory _taskFactory;
        private readonly IDipService _dipService;
        private readonly IFeatureProvider _featureProvider;
        private readonly IWindowsClientAdapter _clientAdapter;
        /// <summary>
        /// Replaced by each new loop run, so StopLoop cancels whichever source was created last.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Holds the flag result from the last UpdateHasDip call, which is what decides between
        /// starting and stopping.
        /// </summary>
        private bool _isLoopRunning;
        private readonly TimeSpan _prodRefreshPeriod = TimeSpan.FromMinutes(10);
        private readonly TimeSpan _defaultRoboRefreshPeriod = TimeSpan.FromSeconds(10);

        public DipRefreshCaller(IDipService dipService,
            IFeatureProvider featureProvider,
            IWindowsClientAdapter clientAdapter,
            ILogger<DipRefreshCaller> logger,
            ITaskFactory taskFactory)
        {
            _dipService = dipService;
            _featureProvider = featureProvider;
            _clientAdapter = clientAdapter;
            _logger = logger;
            _taskFactory = taskFactory;

            _featureProvider.FeatureChanged += FeatureProviderOnFeatureChanged;
            UpdateHasDip();
        }

        private void BeginLoop()
        {
            _taskFactory.RunLong(RunLoop, default(CancellationToken));
        }

        private void StopLoop()
        {
            // Before any loop has run the source is null, so nothing happens, and an already
            // cancelled source is not cancelled twice.
            if (_cancellationTokenSource?.IsCancellationRequested == false)
            {
                _cancellationTokenSource?.Cancel();
            }
        }

        private void RunLoop()
        {
            // Cancels a previous loop's token before this run installs its own source.
            StopLoop();
            var cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            _cancellationTokenSource = cancellationTokenSource;

            var environmentOptions = _clientAdapter.CurrentEnvironmentOptions;
            // For example, RefreshInterval 30 in environment "robohydra" gives 30 seconds, 0 there
            // gives 10 seconds, and any other environment gives 10 minutes whatever the interval.
            var refreshPeriod = environmentOptions.RefreshInterval != 0
                ? TimeSpan.FromSeconds(environmentOptions.RefreshInterval)
                : _defaultRoboRefreshPeriod;
            var prodOrRoboRefreshPeriod = environmentOptions.Environment.Equals("Robohydra", StringComparison.InvariantCultureIgnoreCase)
                ? refreshPeriod
                : _prodRefreshPeriod;
            _logger.LogInformation($"Starting Dip refresh loop of interval {prodOrRoboRefreshPeriod}");

            while (!cancellationToken.IsCancellationRequested)
            {
                _logger.LogDebug("Attempt refresh of Dip");
                try
                {
                    _dipService.Renew();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error refreshing Dip");
                }
                finally
                {
                    // Waiting on the token's handle lets cancellation end the wait early. Being in
                    // finally, it also spaces out retries after a failed Renew.
                    cancellationToken.WaitHandle.WaitOne(prodOrRoboRefreshPeriod);
                }
            }
        }

        private void FeatureProviderOnFeatureChanged(System.Collections.Generic.IEnumerable<Feature> features)
        {
            // Changes to unrelated features do not touch the loop.
            if (features.Any(IsDipFeatureChanged))
            {
                UpdateHasDip();
            }
        }

        private void UpdateHasDip()
        {
            var hasDip = _featureProvider.HasFeature(Features.BrabeZaFeaturesAppServiceDipDetect) &&
                         _featureProvider.HasFeature(Features.BrabeZaFeaturesAppServiceDipRefresh);

            // Only a change acts: flags on with no loop starts one, flags off with a loop cancels
            // it, and matching states do nothing.
            Action action = (hasDip, _isLoopRunning) switch
            {
                (true, false) => BeginLoop,
                (false, true) => StopLoop,
                _ => null
            };
            action?.Invoke();

            _isLoopRunning = hasDip;
        }

        private bool IsDipFeatureChanged(Feature feature)
        {
            // Either of the two flags that UpdateHasDip combines counts as a Dip change.
            return feature.Type == Features.BrabeZaFeaturesAppServiceDipRefresh ||
                   feature.Type == Features.BrabeZaFeaturesAppServiceDipDetect;
        }
    }
}
