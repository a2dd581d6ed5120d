/*
 * Covers session start and end, content card retrieval, and custom event or impression tracking,
 * with write calls reporting through Completion<bool>. Two events push native notification cards
 * and an in-app message, alongside a getter for the current in-app message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrabeZa.Common.Shared;
using Norvalin.Braze;
using Norvalin.Braze.Objects;

namespace BrabeZa.AppService.Implementation.Services.Braze
{
    public interface IBrazeService
    {
        event Action<IEnumerable<ContentCard>> NativeNotificationsChanged;
        event Action<ContentCard> InAppMessageChanged;

        ContentCard GetCurrentInAppMessage();

        Task<Completion<bool>> StartSessionAsync();

        Task<Completion<bool>> EndSessionAsync();

        Task<IList<ContentCardObject>> GetContentCardsAsync(long? lastCardUpdatedAt = null, long? lastFullSyncAt = null);

        Task<Completion<bool>> TrackCustomEventAsync(string eventName, IDictionary<string, object> properties);

        Task<Completion<bool>> TrackImpressionAsync(string contentCardId, BrazeAnalyticsType type);
    }
}
