/*
 * Gives access to Braze content cards: the native notification cards and the current in-app
 * message, plus calls that record custom events and impressions or request a new card fetch.
 * INotifyPropertyChanged lets bindings see changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Subjects;
using Core = BrabeZa.Common.Shared;

namespace BrabeZa.Client.Proteus.Adapter.Services.Braze
{
    public interface IBrazeNotificationService : INotifyPropertyChanged
    {
        IReadOnlyCollection<Core.ContentCard> NativeNotifications { get; }
        /// <summary>
        /// A BehaviorSubject replays its latest card to each new subscriber, so a late subscriber
        /// still sees the current message.
        /// </summary>
        BehaviorSubject<Core.ContentCard> CurrentInAppMessage { get; }
        void TrackCustomEvent(string eventName, IDictionary<string, object> properties);
        void TrackImpression(string contentCardId, Core.TrackBrazeImpressionRequest.Types.BrazeAnalyticsType type);
        void TriggerContentCardRetrieval(long? lastCardUpdatedAt = null, long? lastFullSyncAt = null);
    }
}
