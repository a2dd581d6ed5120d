/*
 * Exposes the app service's latest-version events as a stream of version and download URL pairs.
 */
using System;
using System.Reactive.Linq;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.BrowserHelper.Services.Adapter.LatestApp
{
    public class LatestAppProxy : ILatestAppProxy
    {
        private readonly IAppServiceEventSink _eventSink;

        public LatestAppProxy(
            IAppServiceEventSink eventSink)
        {
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            // Bind only builds the pipeline: the sink event gains a handler when LatestAppData is
            // subscribed and loses it when that subscription ends. The null check runs first, so
            // Bind never uses a null sink.
            LatestAppData = Bind();
        }

        public IObservable<LatestAppData> LatestAppData { get; }

        private IObservable<LatestAppData> Bind()
        {
            return Observable.FromEvent<GetLatestVersionReply>(
                    x => _eventSink.LatestVersionChanged += x,
                    x => _eventSink.LatestVersionChanged -= x)
                .Select(x => new LatestAppData(x.Version, x.DownloadUrl));
        }
    }
}
