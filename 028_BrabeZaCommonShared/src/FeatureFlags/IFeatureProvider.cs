using System;
using System.Collections.Generic;

namespace BrabeZa.Common.Shared.FeatureFlags {
    /// <summary>
    /// The features the account has, as the App Service reports them.
    /// </summary>
    public interface IFeatureProvider {
        /// <summary>
        /// Raised with the features after a change.
        /// </summary>
        event Action<IEnumerable<Feature>> FeatureChanged;
        IEnumerable<Feature> GetFeatures();
        bool HasFeature(Features feature);
        string GetStringFeatureValue(string flag);
        int GetIntFeatureValue(string flag);
    }

    /// <summary>
    /// The feature flags of the account (remote configuration values by key).
    /// </summary>
    public interface IFeatureFlagProvider {
        /// <summary>
        /// Raised with the keys of the flags that changed.
        /// </summary>
        event Action<List<string>> FeatureFlagsChanged;
        T GetFlag<T>(string flagKey);
    }
}
