/*
 * Keeps the update provider running exactly while the AutoUpdate feature flag is on. Start checks
 * the flag once and then listens for flag changes. Each check starts or stops the provider only
 * when the flag and the cached _autoUpdateEnabled state disagree, so repeated checks with the same
 * flag value do nothing.
 */
using BrabeZa.Common.Shared.FeatureFlags;
using KAPE.Updater.Interfaces;
using System.Linq;

namespace BrabeZa.AppService.Implementation.Services
{
    public class AutoUpdateService : IAutoUpdateService
    {
        private readonly IUpdateProvider _updateProvider;
        private readonly IFeatureProvider _featureProvider;
        private bool _autoUpdateEnabled;
        private readonly object _autoUpdateStatusLock = new object();
        
        public AutoUpdateService(IUpdateProvider updateProvider,
            IFeatureProvider featureProvider)
        {
            _updateProvider = updateProvider;
            _featureProvider = featureProvider;
        }
        
        public void Start()
        {
            // Removing the handler before adding it keeps a single subscription even when Start is
            // called more than once.
            _featureProvider.FeatureChanged -= FeaturesChanged;
            _featureProvider.FeatureChanged += FeaturesChanged;

            UpdateStatus();
        }

        private void UpdateStatus()
        {
            if (_featureProvider.HasFeature(Common.Shared.Features.AutoUpdate))
            {
                lock (_autoUpdateStatusLock)
                {
                    // The flag test and the provider call sit under one lock, so two checks
                    // running at the same time cannot both start, or both stop, the provider.
                    if (!_autoUpdateEnabled)
                    {
                        _autoUpdateEnabled = true;
                        _updateProvider.Start();
                    }
                }
            }
            else
            {
                lock (_autoUpdateStatusLock)
                {
                    if (_autoUpdateEnabled)
                    {
                        _autoUpdateEnabled = false;
                        _updateProvider.Stop();
                    }
                }
            }
        }

        private void FeaturesChanged(System.Collections.Generic.IEnumerable<Common.Shared.Feature> featureFlagsChanged)
        {
             // A change set that does not include AutoUpdate leaves the provider as it is, and so
             // does an empty one, since All is true for an empty array.
             if (featureFlagsChanged.ToArray().All(f => f.Type != Common.Shared.Features.AutoUpdate))
            {
                return;
            }

            UpdateStatus();
        }
    }
}
