/*
 * Turns the event sink's InternetReachabilityChanged events into an observable of
 * NetworkChangeEvent values. Each reply's State is mapped through the converter.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Handlers.Events;
using System;
using System.Reactive.Linq;

namespace BrabeZa.BrowserHelper.Services.Adapter.Network
{
    public class NetworkStateChangedProxy : INetworkStateChangedProxy
    {
        public NetworkStateChangedProxy(IAppServiceEventSink eventSink, IConverter converter)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));

            // Bind runs last in the constructor, after both fields are assigned, because the
            // stream's lambdas read _eventSink and _converter.
            NetworkStateChange = Bind();
        }

        public IObservable<NetworkChangeEvent> NetworkStateChange { get; }

        private IObservable<NetworkChangeEvent> Bind()
        {
            // FromEvent is lazy. The handler is attached only when someone subscribes and is
            // removed when that subscription is disposed, and each subscriber attaches its own
            // handler.
            var internetReachabilityChangedStream = Observable
               .FromEvent<GetInternetReachabilityReply>(x =>
                   _eventSink.InternetReachabilityChanged += x,
                   x => _eventSink.InternetReachabilityChanged -= x);

            var networkChangeEvent = internetReachabilityChangedStream
               .Select(x => _converter.GetNetworkChangeEvent(x.State));

            return networkChangeEvent;
        }

        private readonly IAppServiceEventSink _eventSink;
        private readonly IConverter _converter;
    }
}
