/*
 * Passes flag lookups straight to the injected flag store and re-raises the store's change
 * notifications, with the changed keys, as its own event.
 */
using BrabeZa.Common.Shared.FeatureFlags;
using System;
using System.Collections.Generic;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags;

public class FeatureFlagProvider : IFeatureFlagProvider
{
    private readonly IFeatureFlagStore _featureFlagStore;

    public FeatureFlagProvider(IFeatureFlagStore featureFlagStore)
    {
        _featureFlagStore = featureFlagStore;
        // The handler reads FeatureFlagsChanged on each store event, so subscribers added later
        // are reached; with none, nothing is invoked.
        _featureFlagStore.FeatureFlagsChanged += keys => FeatureFlagsChanged?.Invoke(keys);
    }

    public event Action<List<string>> FeatureFlagsChanged;

    public T GetFlag<T>(string flagKey) => _featureFlagStore.GetFlag<T>(flagKey);
}
