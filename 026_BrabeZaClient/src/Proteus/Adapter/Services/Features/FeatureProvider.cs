/*
 * Holds boolean feature flags in a concurrent dictionary fed by a feature proxy's observable and
 * answers flag queries from it. Bind subscribes to the proxy. Each emission overwrites the flags
 * it contains and then raises FeatureChanged with that batch. String feature values bypass the
 * cache and are fetched directly from the gRPC app service client.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.FeatureFlags;

namespace BrabeZa.Client.Proteus.Adapter.Services.Features
{
    using Features = BrabeZa.Common.Shared.Features;

    public class FeatureProvider : IClientFeatureProvider
    {
        private static readonly ILog Log = LogManager.GetLogger<FeatureProvider>();

        private readonly IAppServiceClientFactory _clientFactory;
        /// <summary>
        /// Keyed by the shared Features enum. It is concurrent because updates arrive from the
        /// subscription while callers query it.
        /// </summary>
        private readonly ConcurrentDictionary<Features, bool> _features;

        public event Action<IEnumerable<Feature>> FeatureChanged;

        public FeatureProvider(IAppServiceClientFactory clientFactory)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            _features = new ConcurrentDictionary<Features, bool>();
        }

        public IEnumerable<Feature> GetFeatures()
        {
            // Select is lazy, so the returned sequence reads the dictionary when enumerated and
            // reflects later updates. The logging loop below runs immediately.
            var result = _features.Select(feature => new Feature
                                                     {
                                                         Type = feature.Key,
                                                         IsEnabled = feature.Value
                                                     });

            foreach (var item in _features)
            {
                Log.Info($"{nameof(FeatureProvider)}.{nameof(GetFeatures)} -> {item.Key}: {item.Value}");
            }
            
            return result;
        }

        public bool HasFeature(Features feature)
        {
            // An unknown feature is inserted as false, so it also appears in later GetFeatures
            // results.
            var result = _features.GetOrAdd(feature, _ => false);

            Log.Info($"{nameof(FeatureProvider)}.{nameof(HasFeature)} -> {feature}: {result}");
            
            return result;
        }

        public string GetStringFeatureValue(string flag)
        {
            // Throws if the factory returns no client. A null reply value becomes an empty string.
            var client = _clientFactory.GetClient() ?? throw new Exception("AppServiceClientFactory returned null client");
            var request = new GetStringFeatureValueRequest { Flag = flag };
            return client.GetStringFeatureValue(request).Value ?? String.Empty;
        }

        public int GetIntFeatureValue(string flag)
        {
            return 0;
        }

        public void Bind(IFeatureProxy featureProxy)
        {
            featureProxy.Features.Subscribe(features =>
            {
                // Each emission is materialized once, so UpdateFeatures and FeatureChanged
                // handlers see the same array.
                UpdateFeatures(features.ToArray());
            });
        }
        
        private void UpdateFeatures(Feature[] features)
        {
            foreach (var feature in features)
            {
                // The last value received wins. Features absent from this batch keep their
                // previous value rather than being cleared.
                _features.AddOrUpdate(feature.Type, _ => feature.IsEnabled, (_, _) => feature.IsEnabled);
                Log.Info($"{nameof(FeatureProvider)}.{nameof(UpdateFeatures)}.Update -> {feature.Type}: {feature.IsEnabled}");
            }
            foreach (var item in _features)
            {
                Log.Info($"{nameof(FeatureProvider)}.{nameof(UpdateFeatures)}.Current -> {item.Key}: {item.Value}");
            }

            // Handlers receive only this batch, not the full set. The event is raised after the
            // dictionary is updated, so HasFeature inside a handler sees the new values.
            FeatureChanged?.Invoke(features);
        }
    }
}
