using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Entitlements;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client.Interfaces;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public interface IFeatureConverter
    {
        Features? GetFeatureFromEntitlement(Entitlement entitlement);
    }

    public interface IFeatureFlagService
    {
        IEnumerable<FeatureFlag> GetAllFlags();

        ValueTask Start(ulong vpnSubscriptionId);

        void Stop();
    }


    /// <summary>
    /// The last known flag values, keyed by flag; raises FeatureFlagsChanged with the keys that changed.
    /// </summary>
    public interface IFeatureFlagStore
    {
        event Action<List<string>> FeatureFlagsChanged;

        T GetFlag<T>(string flagKey);

        IDictionary<string, LdValue> GetFlags();

        void RefreshFlags(IDictionary<string, LdValue> flags);

        void UpdateFlag(FlagValueChangeEvent flagValueChangeEvent);
    }

    /// <summary>
    /// Replaces the features the provider reports (QA and simulation builds).
    /// </summary>
    public interface IFeatureProviderOverride
    {
        void OverrideFeatures(IEnumerable<Feature> features);
    }
}
