/*
 * Keeps the latest feature list pushed by the service and exposes it as Features. The constructor
 * assigns Features, hands itself to the feature provider, and then subscribes the FeaturesChanged
 * stream into a one-slot ReplaySubject, logging on each update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Logging;
using BrabeZa.Utils.Reactive;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Proteus.Adapter.Services.Features;
using BrabeZa.Common.Shared;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class FeatureProxy : IFeatureProxy
    {
        private static readonly ILog Log = LogManager.GetLogger<FeatureProxy>();
        private readonly IAppServiceEventSink _eventSink;
        /// <summary>
        /// Replays only the most recent list and stays empty until the first FeaturesChanged event.
        /// </summary>
        private readonly ReplaySubject<IEnumerable<Feature>> _features = new ReplaySubject<IEnumerable<Feature>>(1);

        public FeatureProxy(IAppServiceEventSink eventSink, IClientFeatureProvider featureProvider)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            Features = new ValueObservable<IEnumerable<Feature>>(_features);
            // Runs after Features is assigned, so the provider can already reach Features inside
            // Bind.
            featureProvider.Bind(this);
            ObserveFeatures().Subscribe(_features);
        }

        public IValueObservable<IEnumerable<Feature>> Features { get; }

        private IObservable<IEnumerable<Feature>> ObserveFeatures()
        {
            // Each reply is reduced to its Features list. The Do step runs for each reply before
            // the list is passed on to _features.
            return Observable
                .FromEvent<GetAllFeaturesReply>(x => _eventSink.FeaturesChanged += x,
                                                x => _eventSink.FeaturesChanged -= x)
                .Select(x => x.Features)
                .Do(_ => LogFeatures());
        }

        private void LogFeatures()
        {
            // Falls back to an empty sequence when there is no value, so nothing is logged in that
            // case.
            var features = Features?.Value ?? Enumerable.Empty<Feature>();
            foreach (var feature in features)
            {
                Log.Info($"{nameof(FeatureProxy)}.{nameof(ObserveFeatures)}.Current -> {feature.Type}: {feature.IsEnabled}");
            }
        }
    }
}
