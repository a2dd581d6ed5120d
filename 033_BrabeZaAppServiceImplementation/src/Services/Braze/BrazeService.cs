/*
 * Fetches content cards from a Braze client every ten minutes and whenever internet access
 * returns, then splits them into in-app messages and native notifications. Cards without a "type"
 * extra are dropped and each remaining card gets a priority. "native" cards are raised through
 * NativeNotificationsChanged, while "inapp" cards enter a priority queue and are shown one at a
 * time through InAppMessageChanged. A shown message stays until a timer for its uptime fires,
 * which raises null and shows the next. Public calls return empty results or a failure when
 * neither Braze feature flag is on.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Braze;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Braze;
using BrabeZa.Common.Shared.FeatureFlags;
using Norvalin.Braze;
using Norvalin.Braze.Objects;
using Norvalin.Braze.Responses;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace BrabeZa.AppService.Implementation.Services.Braze
{
    public class BrazeService : IBrazeService
    {
        private readonly ILogger<BrazeService> _logger;
        private readonly IFeatureProvider _featureProvider;
        private readonly IBrazeClient _brazeClient;
        private readonly IInternetReachabilityService _internetReachabilityService;
        /// <summary>
        /// Period of the polling subscription created in the constructor.
        /// </summary>
        private readonly TimeSpan _retrievalFrequency = TimeSpan.FromMinutes(10);
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ThreadSafePriorityQueue<ContentCard, int> _iamQueue;
        /// <summary>
        /// Previous state, compared so that a refresh runs only on a transition into
        /// AWS-accessible, not on repeated reports of it.
        /// </summary>
        private AppInternetConnectivityState _lastInternetConnectivityState;
        /// <summary>
        /// Message on screen, or null; set only by the InAppMessageChanged handler added in the
        /// constructor.
        /// </summary>
        private ContentCard? _currentIAM;

        public event Action<IEnumerable<ContentCard>>? NativeNotificationsChanged;
        public event Action<ContentCard?>? InAppMessageChanged;

        public BrazeService(
            ILogger<BrazeService> logger, 
            IFeatureProvider featureProvider, 
            IBrazeClient brazeClient, 
            IInternetReachabilityService internetReachabilityService,
            ISchedulerProvider schedulerProvider)
        {
            _logger = logger;
            _featureProvider = featureProvider;
            _brazeClient = brazeClient;
            _internetReachabilityService = internetReachabilityService;
            _schedulerProvider = schedulerProvider;
            _lastInternetConnectivityState = _internetReachabilityService.InternetConnectivityState;
            _internetReachabilityService.InternetReachabilityChanged += OnInternetReachabilityChanged;
            // The subscription handle is discarded, so nothing here stops the polling; each tick
            // fetches cards with no timestamps.
            _ = Observable.Interval(_retrievalFrequency, _schedulerProvider.DefaultScheduler)
               .Subscribe(async _ => await GetContentCardsAsync());
            _iamQueue = new ThreadSafePriorityQueue<ContentCard, int>();
            InAppMessageChanged += (x) => _currentIAM = x;
        }

        /// <summary>
        /// True when either flag is on, and then both card kinds are processed.
        /// </summary>
        private bool IsEnabled => _featureProvider.HasFeature(Features.KEnableAppBrazeInAppMessaging) ||
                                  _featureProvider.HasFeature(Features.KEnableAppBrazeNativeNotifications);

        public ContentCard? GetCurrentInAppMessage()
        {
            return _currentIAM;
        }

        public async Task<IList<ContentCardObject>> GetContentCardsAsync(long? lastCardUpdatedAt = null, long? lastFullSyncAt = null)
        {
            if (!IsEnabled)
            {
                _logger.LogWarning("Braze is not enabled.");
                return new List<ContentCardObject>();
            }
            // On failure an empty list is returned and no events are raised.
            var response = await _brazeClient.GetContentCardsAsync(lastCardUpdatedAt, lastFullSyncAt);
            if (response.IsSuccess)
            {
                // Filtering runs first so the later Extras["type"] lookups cannot meet a card
                // without that key.
                var contentCards = FilterContentCards(response.Result.Cards);
                CacheInAppMessages(contentCards);
                NativeNotificationsChanged?.Invoke(GetNativeNotifications(contentCards).ToContentCardList());
                return contentCards;
            }
            return new List<ContentCardObject>();
        }

        public async Task<Completion<bool>> EndSessionAsync()
        {
            if (!IsEnabled)
            {
               return Completion<bool>.AsFailure(new Exception("Braze is not enabled."));
            }
            return await _brazeClient.EndSessionAsync();
        }

        public async Task<Completion<bool>> StartSessionAsync()
        {
            if (!IsEnabled)
            {
               return Completion<bool>.AsFailure(new Exception("Braze is not enabled."));
            }
            return await _brazeClient.StartSessionAsync();
        }

        public async Task<Completion<bool>> TrackCustomEventAsync(string eventName, IDictionary<string, object> properties)
        {
            if (!IsEnabled)
            {
               return Completion<bool>.AsFailure(new Exception("Braze is not enabled."));
            }
            return await _brazeClient.TrackCustomEventAsync(eventName, properties);
        }

        public async Task<Completion<bool>> TrackImpressionAsync(string contentCardId, BrazeAnalyticsType type)
        {
            if (!IsEnabled)
            {
               return Completion<bool>.AsFailure(new Exception("Braze is not enabled."));
            }
            return await _brazeClient.TrackImpressionAsync(contentCardId, type);
        }

        /// <summary>
        /// Null or empty input yields a new empty list.
        /// </summary>
        private IList<ContentCardObject> FilterContentCards(IList<ContentCardObject> contentCards)
        {
            if (contentCards == null || !contentCards.Any())
            {
                return new List<ContentCardObject>();
            }

            return contentCards
                // Filter out content cards that don't have a valid Braze JSON structure decoded into ExtraKeys as RawValue
                .Where(cc => cc.Extras.ContainsKey("type"))
                // If the item doesn't have a 'priority' key, it will be added with the int MaxValue for sorting in the correct order determined by other clients
                .Select(cc => cc.WithPriority())
                .ToList();
        }

        private void OnInternetReachabilityChanged(GetInternetReachabilityReply obj)
        {
            if (obj.State == Grpc.AppInternetConnectivityState.AwsInternetAccessible && _lastInternetConnectivityState != Grpc.AppInternetConnectivityState.AwsInternetAccessible)
            {
                _logger.LogInformation("Internet available, refreshing content cards");
                // Example: at Unix time 1,700,086,400 this gives 1,700,000,000, exactly 86,400
                // seconds earlier, passed as both the last-update and the last-full-sync value.
                long lastDayInUnixTime = DateTimeOffset.Now.ToUnixTimeSeconds() - Convert.ToInt64(TimeSpan.FromDays(1).TotalSeconds);
                // The fetch is started without being awaited, so the handler returns at once.
                Task.Factory.StartNew(async () => await GetContentCardsAsync(lastDayInUnixTime, lastDayInUnixTime));
            }

            // Updated on every notification, after the comparison above.
            _lastInternetConnectivityState = obj.State;
        }

        private void CacheInAppMessages(IList<ContentCardObject> contentCards)
        {
            if (contentCards == null || !contentCards.Any())
            {
                return;
            }
            // After filtering, every card has a type key, so this passes for any non-empty list.
            if (contentCards.Any(card => card.Extras.ContainsKey("type")))
            {
                var potentialIams = contentCards.Where(card => card.Extras["type"] == "inapp");
                foreach (var iam in potentialIams)
                {
                    // A card whose Id is still waiting is not added again; a card already dequeued
                    // can be queued again by a later fetch.
                    if (_iamQueue.All(x => x.Id != iam.Id))
                    {
                        var convertedIam = iam.ToContentCard();
                        _iamQueue.Enqueue(convertedIam, convertedIam.Priority);
                        _logger.LogDebug($"Adding in-app message with Id '{convertedIam.Id}' to the queue");
                    }
                }
                // Runs after each fetch but returns at once while a message is on screen.
                ShowNextInAppMessage();
            }
        }

        private void ShowNextInAppMessage()
        {
            // Only one message shows at a time; the timer callback below dequeues the next once
            // this one is cleared.
            if (_currentIAM != null)
            {
                return;
            }

            // The lowest priority value dequeues first, so cards given int.MaxValue for a missing
            // priority show last.
            if (_iamQueue.TryDequeue(out ContentCard iamToShow, out _))
            {
                var uptime = BrazeConverter.GetUptimeInSeconds(iamToShow);
                _logger.LogDebug($"Showing in-app message for '{uptime.Seconds}' seconds with Id '{iamToShow.Id}'");
                InAppMessageChanged?.Invoke(iamToShow);

                // Raising null first clears _currentIAM through the constructor handler, so the
                // recursive call can dequeue the next message; with an empty queue the chain stops
                // until the next fetch.
                _ = Observable.Timer(uptime, _schedulerProvider.DefaultScheduler)
                    .Subscribe(_ =>
                    {
                        InAppMessageChanged?.Invoke(null);
                        _logger.LogDebug($"Removing in-app message with Id '{iamToShow.Id}' from the queue");
                        ShowNextInAppMessage();
                    });
            }
        }

        private IList<ContentCardObject> GetNativeNotifications(IList<ContentCardObject> contentCards)
        {
            // Relies on FilterContentCards having removed cards without a type key.
            return contentCards.Where(card => card.Extras["type"] == "native").ToList();
        }
    }
}
