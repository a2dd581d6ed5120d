/*
 * Transport-side source of Braze data. It exposes the notification cards and the in-app message as
 * value observables, and offers the same tracking and retrieval calls as
 * IBrazeNotificationService, with a Bind call beside them.
 */
using Core = BrabeZa.Common.Shared;
using BrabeZa.Utils.Reactive;
using System.Collections.Generic;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IBrazeServiceProxy
    {
        IValueObservable<IEnumerable<Core.ContentCard>> NativeNotifications { get; }
        IValueObservable<Core.ContentCard> InAppMessage { get; }
        void Bind();
        void TrackCustomEvent(string eventName, IDictionary<string, object> properties);
        void TrackImpression(string contentCardId, Core.TrackBrazeImpressionRequest.Types.BrazeAnalyticsType type);
        void TriggerContentCardRetrieval(long? lastCardUpdatedAt = null, long? lastFullSyncAt = null);
    }
}
