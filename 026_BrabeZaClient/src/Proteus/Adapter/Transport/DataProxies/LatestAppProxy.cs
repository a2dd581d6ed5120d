/*
 * Exposes the service's latest available app version as LatestAppData, built from each
 * LatestVersionChanged reply.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class LatestAppProxy : ILatestAppProxy
    {
        private readonly IAppServiceEventSink _eventSink;

        public LatestAppProxy(IAppServiceEventSink eventSink)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            // A null eventSink has already thrown on the line above, so Bind always works with a
            // sink.
            LatestAppData = new ValueObservable<LatestAppData>(Bind());
        }

        public IValueObservable<LatestAppData> LatestAppData { get; }

        private IObservable<LatestAppData> Bind()
        {
            // Copies DownloadUrl into Url and Version as it is, keeping nothing else from the
            // reply. The event handler is attached only while this observable is subscribed.
            return Observable
                .FromEvent<GetLatestVersionReply>(x => _eventSink.LatestVersionChanged += x,
                                                         x => _eventSink.LatestVersionChanged -= x)
                .Select(x =>
                            new LatestAppData
                            {
                                Url = x.DownloadUrl,
                                Version = x.Version
                            });
        }
    }
}
