/*
 * Exposes whether updates are available and starts a foreground update. Bind feeds
 * UpdatesAvailableChanged events into a one-item replay subject, which UpdatesAvailable wraps as a
 * value observable. PerformUpdate calls the gRPC client directly.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Google.Protobuf.WellKnownTypes;
using BrabeZa.Utils.Reactive;
using System.Reactive.Subjects;

namespace BrabeZa.Client.Proteus.Adapter.Services.Updates
{
    public class AutoUpdateService : IAutoUpdateService
    {
        private readonly IAppServiceEventSink _eventSink;
        private readonly IAppServiceClientFactory _clientFactory;
        public IValueObservable<bool> UpdatesAvailable { get; }

        /// <summary>
        /// Replays only the most recent flag. Until Bind is called and the first event arrives, it
        /// holds no value.
        /// </summary>
        private readonly ReplaySubject<bool> _updatesAvailable = new ReplaySubject<bool>(1);

        public AutoUpdateService(IAppServiceEventSink eventSink, IAppServiceClientFactory clientFactory)
        {
            _eventSink = eventSink;
            _clientFactory = clientFactory;
            UpdatesAvailable = new ValueObservable<bool>(_updatesAvailable);
        }

        public async Task PerformUpdate()
        {
            await _clientFactory.GetClient().PerformForegroundUpdateAsync(new Empty());
        }

        public void Bind()
        {
            Observable.FromEvent<UpdatesAvailableReply>(x => _eventSink.UpdatesAvailableChanged += x,
                                                        x => _eventSink.UpdatesAvailableChanged -= x)
                .Select(x => x.UpdatesAvailable)
                .Subscribe(_updatesAvailable);
        }
    }
}
