/*
 * Forwards Braze analytics calls to the app service over gRPC and republishes content card and
 * in-app message pushes as observables. Each Track/Trigger method gets a client from the factory,
 * builds a request and sends it as a blocking call, so connection errors and RPC failures reach
 * the caller. Bind connects the event sink's two events to replay subjects that keep only the
 * latest value, and the NativeNotifications and InAppMessage observables wrap those subjects.
 * Events raised before Bind runs are not captured, so Bind has to be called before the sink starts
 * raising them.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Braze;
using BrabeZa.Utils.Reactive;
using Google.Protobuf.WellKnownTypes;
using Common.Logging;
using Grpc.Core;


namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public class BrazeServiceProxy : IBrazeServiceProxy
    {
        private readonly IAppServiceClientFactory _clientFactory;
        private readonly IAppServiceEventSink _eventSink;
        /// <summary>
        /// Buffer size 1 means a late subscriber at once receives the most recent card list and
        /// nothing older.
        /// </summary>
        private readonly ReplaySubject<IEnumerable<ContentCard>> _nativeNotifications = new ReplaySubject<IEnumerable<ContentCard>>(1);
        private readonly ReplaySubject<ContentCard> _inAppMessage = new ReplaySubject<ContentCard>(1);
        private static readonly ILog Log = LogManager.GetLogger<BrazeServiceProxy>();
        
        public BrazeServiceProxy(IAppServiceClientFactory clientFactory, IAppServiceEventSink eventSink)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            _eventSink = eventSink ?? throw new ArgumentNullException(nameof(eventSink));
            NativeNotifications = new ValueObservable<IEnumerable<ContentCard>>(_nativeNotifications);
            InAppMessage = new ValueObservable<ContentCard>(_inAppMessage);
        }

        public IValueObservable<IEnumerable<ContentCard>> NativeNotifications { get; }
        public IValueObservable<ContentCard> InAppMessage { get; }

        public void TrackCustomEvent(string eventName, IDictionary<string, object> properties)
        {
            // With the factory in this document, GetClient() can block through up to three
            // connection attempts before it returns or throws.
            var client = _clientFactory.GetClient();
            if (client == null)
            {
                throw new Exception("AppServiceClientFactory returned null client");
            }

            var request = new TrackBrazeCustomEventRequest
            {
                EventName = eventName,
            };

            request.Properties.Add(BrazeConverter.ToGrpcDictionary(properties));
            // Synchronous unary call: the reply is discarded, and a failed call throws from here.
            client.TrackBrazeCustomEvent(request);
        }

        public void TrackImpression(string contentCardId, TrackBrazeImpressionRequest.Types.BrazeAnalyticsType type)
        {
            var client = _clientFactory.GetClient();
            if (client == null)
            {
                throw new Exception("AppServiceClientFactory returned null client");
            }

            var request = new TrackBrazeImpressionRequest
            {
                ContentCardId = contentCardId,
                Type = type
            };

            client.TrackBrazeImpression(request);
        }

        public void TriggerContentCardRetrieval(long? lastCardUpdatedAt = null, long? lastFullSyncAt = null)
        {
            var client = _clientFactory.GetClient();
            if (client == null)
            {
                throw new Exception("AppServiceClientFactory returned null client");
            }

            var request = new TriggerContentCardRetrievalRequest
            {
                LastCardUpdatedat = new Timestamp { Seconds = lastCardUpdatedAt ?? -1 },
                LastFullSyncat = new Timestamp { Seconds = lastFullSyncAt ?? -1 }
            };

            client.TriggerContentCardRetrieval(request);
        }

        public void Bind()
        {
            // FromEvent attaches its handler to the sink only when subscribed, and the
            // subscription happens here. Each reply's card collection is then pushed into the
            // subject, so the flow starts only when Bind is called.
            Observable.FromEvent<GetNativeNotificationsReply>(x => _eventSink.NativeNotificationsChanged += x,
                x => _eventSink.NativeNotificationsChanged -= x)
                .Select(x => x.NativeNotifications)
                .Do(x => Log.Debug($"Got content cards on the ui ({x.Count})."))
                .Subscribe(_nativeNotifications);

            Observable.FromEvent<GetBrazeInAppMessageReply>(x => _eventSink.BrazeInAppMessageChanged += x,
                x => _eventSink.BrazeInAppMessageChanged -= x)
                .Select(x => x.InappMessage)
                .Do(x => Log.Debug("Got in-app message on the ui."))
                .Subscribe(_inAppMessage);
        }
    }
}
