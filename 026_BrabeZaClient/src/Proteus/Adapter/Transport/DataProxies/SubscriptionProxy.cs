/*
 * Exposes the current subscription as a value observable. It combines SubscriptionChanged and
 * ActivationStateChanged events and converts each latest pair through the injected converter. A
 * NONE subscription is emitted first, so observers have a value before any event arrives.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;
using Subscription = BrabeZa.Client.Engine.Dto.Subscription;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class SubscriptionProxy : ISubscriptionProxy
    {
        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;

        public SubscriptionProxy(IAppServiceEventSink eventSink, IConverter converter)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));

            // The observable is built in the constructor, which is why both dependencies are
            // null-checked first.
            Subscription = new ValueObservable<Subscription>(Bind());
        }

        public IValueObservable<Subscription> Subscription { get; }
        
        private IObservable<Subscription> Bind()
        {
            var getSubscriptionObservable = Observable.FromEvent<GetSubscriptionReply>(
                x => _eventSink.SubscriptionChanged += x,
                x => _eventSink.SubscriptionChanged -= x);

            var activationStateObservable = Observable.FromEvent<ActivationStateReply>(
                x => _eventSink.ActivationStateChanged += x,
                x => _eventSink.ActivationStateChanged -= x);

            // CombineLatest emits only after both events have fired at least once. After that,
            // either event re-runs the converter with the latest pair.
            return getSubscriptionObservable
                .CombineLatest(activationStateObservable)
                .Select(x => _converter.GetSubscription(x.Item1.Subscription,
                                                        x.Item2.ActivationState))
                .StartWith(new Subscription {Status = SubscriptionStatusType.NONE});
        }
    }
}
