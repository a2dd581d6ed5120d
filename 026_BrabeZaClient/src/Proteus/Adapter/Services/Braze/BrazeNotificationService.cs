/*
 * Forwards tracking and content-card retrieval requests to the Braze service proxy and keeps the
 * latest non-empty list of native notifications, raising a property-change notification when it is
 * replaced. A transition of the event listener into Connected requests cards from the previous
 * day. CurrentInAppMessage holds the current in-app message as a BehaviorSubject, and the
 * constructor calls Bind after creating it.
 */
using System;
using System.Linq;
using Common.Logging;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Client.Engine;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Linq;
using BrabeZa.Utils;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace BrabeZa.Client.Proteus.Adapter.Services.Braze
{
    public partial class BrazeNotificationService : NotifyPropertyChangedBase, IBrazeNotificationService
    {
        private readonly IBrazeServiceProxy _brazeServiceProxy;
        private readonly IJsonRpcEventsListener _jsonRpcEventsListener;
        private readonly ISyncContext _syncContext;
        private readonly ILog Log = LogManager.GetLogger<BrazeNotificationService>();
        /// <summary>
        /// Starts as Stopped, so the first Connected status always counts as a transition.
        /// </summary>
        private EventListenerStatus _listenerStatus = EventListenerStatus.Stopped;

        public IReadOnlyCollection<ContentCard> NativeNotifications { get; private set; } = new List<ContentCard>();

        public BrazeNotificationService(IBrazeServiceProxy brazeServiceProxy,
                                        IJsonRpcEventsListener jsonRpcEventsListener,
                                        ISyncContext syncContext)
        {
            _brazeServiceProxy = brazeServiceProxy;
            _jsonRpcEventsListener = jsonRpcEventsListener;
            _syncContext = syncContext;
            // A BehaviorSubject seeded with null gives every new subscriber null until a message
            // is pushed.
            CurrentInAppMessage = new BehaviorSubject<ContentCard>(null);
            Bind();
        }

        public BehaviorSubject<ContentCard> CurrentInAppMessage { get; }

        public void TrackCustomEvent(string eventName, IDictionary<string, object> properties)
        {
            _brazeServiceProxy.TrackCustomEvent(eventName, properties);
        }

        public void TrackImpression(string contentCardId, TrackBrazeImpressionRequest.Types.BrazeAnalyticsType type)
        {
            _brazeServiceProxy.TrackImpression(contentCardId, type);
        }

        public void TriggerContentCardRetrieval(long? lastCardUpdatedAt = null, long? lastFullSyncAt=null)
        {
            _brazeServiceProxy.TriggerContentCardRetrieval(lastCardUpdatedAt, lastFullSyncAt);
        }

        private void OnNotificationsUpdate(IEnumerable<ContentCard> nativeNotifications)
        {
            // An empty update is ignored, so the previous list stays in place rather than being
            // cleared.
            if (nativeNotifications.Any())
            {
                NativeNotifications = nativeNotifications.ToList();
                NotifyOfPropertyChange(nameof(NativeNotifications));
            }
            
        }

        private void OnStatusChange(EventListenerStatus status)
        {
            // Fires only on a change into Connected; repeated Connected statuses do not request
            // again. The stored status is updated on every call.
            if (status == EventListenerStatus.Connected && _listenerStatus != status)
            {
                // Example: if now is 1,000,000 Unix seconds, then 1,000,000 − 86,400 = 913,600,
                // and that single value is passed as both timestamps.
                long lastTimeStamp = DateTimeOffset.Now.ToUnixTimeSeconds() - Convert.ToInt64(TimeSpan.FromDays(1).TotalSeconds);
                TriggerContentCardRetrieval(lastCardUpdatedAt: lastTimeStamp, lastFullSyncAt: lastTimeStamp);
            }
            _listenerStatus = status;
        }
        
    }
}
