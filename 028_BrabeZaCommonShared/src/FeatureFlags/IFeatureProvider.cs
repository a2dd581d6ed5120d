using System;
using System.Collections.Generic;

namespace BrabeZa.Common.Shared.FeatureFlags {
    /// <summary>
    /// The features the account has, as the App Service reports them.
    /// </summary>
    public interface IFeatureProvider {
        event Action FeatureChanged;
        IEnumerable<Feature> GetFeatures();
        bool HasFeature(Features feature);
        string GetStringFeatureValue(string flag);
        int GetIntFeatureValue(string flag);
    }
}
