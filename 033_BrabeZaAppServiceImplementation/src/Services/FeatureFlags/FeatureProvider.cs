/*
 * Derives the feature list from entitlements through the feature converter, unless
 * OverrideFeatures has stored a list. In that case the stored list answers every query instead.
 * Entitlement changes, feature flag changes and each override all raise FeatureChanged with the
 * full recomputed list, not just the items that changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Entitlements;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    /// <summary>
    /// The account's features: those its entitlements grant, until a QA override replaces them. Feature values
    /// (string/int) are the feature flags of the same name.
    /// </summary>
    public class FeatureProvider : IFeatureProvider, IFeatureProviderOverride
    {
        private readonly IEntitlementsProvider _entitlementsProvider;
        private readonly IFeatureConverter _featureConverter;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly object _lock = new object();
        /// <summary>
        /// Null until OverrideFeatures is called. Once set, entitlement changes no longer alter
        /// what GetFeatures and HasFeature report.
        /// </summary>
        private List<Feature> _overriddenFeatures;

        public FeatureProvider(IEntitlementsProvider entitlementsProvider, IFeatureConverter featureConverter, IFeatureFlagProvider featureFlagProvider)
        {
            _entitlementsProvider = entitlementsProvider;
            _featureConverter = featureConverter;
            _featureFlagProvider = featureFlagProvider;
            _entitlementsProvider.EntitlementChanged += _ => FeatureChanged?.Invoke(GetFeatures());
            _featureFlagProvider.FeatureFlagsChanged += _ => FeatureChanged?.Invoke(GetFeatures());
        }

        public event Action<IEnumerable<Feature>> FeatureChanged;

        public IEnumerable<Feature> GetFeatures()
        {
            lock (_lock)
            {
                if (_overriddenFeatures != null)
                {
                    // Returns a copy, so callers cannot change the stored override.
                    return _overriddenFeatures.ToList();
                }
            }

            // Entitlements with no feature are dropped. When two entitlements map to the same
            // feature, Distinct keeps one entry, which is enabled if either entitlement is held.
            return Enum.GetValues<Entitlement>()
                .Select(e => _featureConverter.GetFeatureFromEntitlement(e))
                .Where(f => f.HasValue)
                .Distinct()
                .Select(f => new Feature { Type = f.Value, IsEnabled = HasFeature(f.Value) })
                .ToList();
        }

        public bool HasFeature(Features feature)
        {
            lock (_lock)
            {
                if (_overriddenFeatures != null)
                {
                    return _overriddenFeatures.Any(f => f.Type == feature && f.IsEnabled);
                }
            }

            // A feature is on when any entitlement that maps to it is held.
            return Enum.GetValues<Entitlement>()
                .Any(e => _featureConverter.GetFeatureFromEntitlement(e) == feature && _entitlementsProvider.HasEntitlement(e));
        }

        public string GetStringFeatureValue(string flag) => _featureFlagProvider.GetFlag<string>(flag);

        public int GetIntFeatureValue(string flag) => _featureFlagProvider.GetFlag<int>(flag);

        public void OverrideFeatures(IEnumerable<Feature> features)
        {
            lock (_lock)
            {
                _overriddenFeatures = features.ToList();
            }

            // Raised outside the lock, carrying a copy of the override just stored.
            FeatureChanged?.Invoke(GetFeatures());
        }
    }
}
