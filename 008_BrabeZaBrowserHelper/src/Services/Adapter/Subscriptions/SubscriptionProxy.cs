/*
 * Produces Subscription values by combining the event sink's SubscriptionChanged and
 * ActivationStateChanged events. Each pair of the latest subscription reply and the latest
 * activation state goes through the converter.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter.Subscriptions
{
    public class SubscriptionProxy : ISubscriptionProxy
    {
        public SubscriptionProxy(IAppServiceEventSink eventSink, IConverter converter)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));
            Subscription = Bind();
        }

        public IObservable<Subscription> Subscription { get; }

        private IObservable<Subscription> Bind()
        {
            var subscriptionStream = Observable
                .FromEvent<GetSubscriptionReply>(x => _eventSink.SubscriptionChanged += x,
                    x => _eventSink.SubscriptionChanged -= x);

            // This activation stream is separate from the one in StatusProxy. Subscribing here
            // attaches its own handler to the same event.
            var activationStream = Observable
                .FromEvent<ActivationStateReply>(x => _eventSink.ActivationStateChanged += x,
                    x => _eventSink.ActivationStateChanged -= x);

            // No Subscription is emitted until both a subscription reply and an activation reply
            // have arrived. After that, an event of either kind recomputes the result with the
            // most recent value of the other.
            return subscriptionStream
                .CombineLatest(activationStream)
                .Select(x => _converter.GetSubscription(x.First.Subscription, x.Second.ActivationState));
        }

        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;
    }
}
