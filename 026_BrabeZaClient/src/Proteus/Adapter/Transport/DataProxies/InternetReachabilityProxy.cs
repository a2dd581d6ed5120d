/*
 * Exposes internet reachability changes from the service as WaitForNetworkReadyData values,
 * converting each reply's state through the injected converter.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class InternetReachabilityProxy : IInternetReachabilityProxy
    {
        private readonly IAppServiceEventSink _eventSink;
        /// <summary>
        /// Used only to map a reply's State to a network status.
        /// </summary>
        private readonly IConverter _converter;

        public IValueObservable<WaitForNetworkReadyData> WaitForNetworkReadyData { get; }

        public InternetReachabilityProxy(IAppServiceEventSink eventSink, IConverter converter)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            _converter = converter ?? throw new ArgumentNullException(nameof(converter));
            // The observable from Bind is wrapped here, so the event handler is tied to
            // subscriptions on WaitForNetworkReadyData.
            WaitForNetworkReadyData = new ValueObservable<WaitForNetworkReadyData>(Bind());
        }

        private IObservable<WaitForNetworkReadyData> Bind()
        {
            // Each reply fills only CurrentNetworkStatus, and the other members keep their
            // defaults. The event handler is attached when this observable is subscribed and
            // removed when that subscription ends.
            return Observable
                .FromEvent<GetInternetReachabilityReply>(x => _eventSink.InternetReachabilityChanged += x,
                                                         x => _eventSink.InternetReachabilityChanged -= x)
                .Select(x =>
                            new WaitForNetworkReadyData
                            {
                                CurrentNetworkStatus = _converter.GetNetworkStatus(x.State)
                            });
        }
    }
}
