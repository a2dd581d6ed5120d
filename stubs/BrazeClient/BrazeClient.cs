// Stand-in for the Braze client library (sessions, content cards, custom events and impressions sent to the Braze
// server). No Braze server can be reached here: the client keeps the session state, events and impressions it is
// given in memory, and content cards are those added with AddContentCard (a test's or a host's own call).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Norvalin.Braze.Objects;
using Norvalin.Braze.Responses;

namespace Norvalin.Braze
{
    public enum BrazeProject
    {
        Local,
        Qa,
        Release,
        Beta,
        Storebuilds
    }

    public enum BrazeAnalyticsType
    {
        Normal,
        Click,
        Dismiss
    }

    public class BrazeClientOptions
    {
        public string AppVersionNumber { get; set; }
        public string AppVersionName { get; set; }
        public string DownloadPath { get; set; }
        public BrazeProject Project { get; set; }
    }

    /// <summary>The result of a Braze call: its value, or the error it failed with.</summary>
    public class Completion<T>
    {
        private Completion(T result, Exception error)
        {
            Result = result;
            Error = error;
        }

        public T Result { get; }
        public Exception Error { get; }
        public bool IsSuccess => Error == null;

        public static Completion<T> AsSuccess(T result) => new Completion<T>(result, null);

        public static Completion<T> AsFailure(Exception error) => new Completion<T>(default, error);
    }

    public interface IBrazeClient
    {
        Task<Completion<bool>> StartSessionAsync();

        Task<Completion<bool>> EndSessionAsync();

        Task<Completion<ContentCardsResponse>> GetContentCardsAsync(long? lastCardUpdatedAt = null, long? lastFullSyncAt = null);

        Task<Completion<bool>> TrackCustomEventAsync(string eventName, IDictionary<string, object> properties);

        Task<Completion<bool>> TrackImpressionAsync(string contentCardId, BrazeAnalyticsType type);
    }

    public class BrazeClient : IBrazeClient
    {
        private readonly object _lock = new();
        private readonly List<ContentCardObject> _cards = new();
        private readonly Func<string> _userIdProvider;

        public BrazeClient(BrazeClientOptions options, Func<string> userIdProvider)
        {
            Options = options;
            _userIdProvider = userIdProvider;
        }

        public BrazeClientOptions Options { get; }
        public bool InSession { get; private set; }
        public List<(string Name, IDictionary<string, object> Properties)> Events { get; } = new();
        public List<(string CardId, BrazeAnalyticsType Type)> Impressions { get; } = new();

        public void AddContentCard(ContentCardObject card)
        {
            lock (_lock) { _cards.Add(card); }
        }

        public Task<Completion<bool>> StartSessionAsync()
        {
            if (string.IsNullOrEmpty(_userIdProvider?.Invoke()))
            {
                return Task.FromResult(Completion<bool>.AsFailure(new InvalidOperationException("No Braze user id")));
            }
            InSession = true;
            return Task.FromResult(Completion<bool>.AsSuccess(true));
        }

        public Task<Completion<bool>> EndSessionAsync()
        {
            InSession = false;
            return Task.FromResult(Completion<bool>.AsSuccess(true));
        }

        public Task<Completion<ContentCardsResponse>> GetContentCardsAsync(long? lastCardUpdatedAt = null, long? lastFullSyncAt = null)
        {
            lock (_lock)
            {
                var cards = _cards.Where(c => lastCardUpdatedAt == null || c.UpdatedAt >= lastCardUpdatedAt).ToList();
                return Task.FromResult(Completion<ContentCardsResponse>.AsSuccess(new ContentCardsResponse { Cards = cards }));
            }
        }

        public Task<Completion<bool>> TrackCustomEventAsync(string eventName, IDictionary<string, object> properties)
        {
            lock (_lock) { Events.Add((eventName, properties)); }
            return Task.FromResult(Completion<bool>.AsSuccess(true));
        }

        public Task<Completion<bool>> TrackImpressionAsync(string contentCardId, BrazeAnalyticsType type)
        {
            lock (_lock) { Impressions.Add((contentCardId, type)); }
            return Task.FromResult(Completion<bool>.AsSuccess(true));
        }
    }

    public static class BrazeHostBuilderExtensions
    {
        /// <summary>Registers the Braze client; its options are filled once the host's services exist.</summary>
        public static IHostBuilder AddBraze(this IHostBuilder hostBuilder, Action<BrazeClientOptions> configure, Func<string> userIdProvider) =>
            hostBuilder.ConfigureServices((_, services) => services.AddSingleton<IBrazeClient>(_ =>
            {
                var options = new BrazeClientOptions();
                configure(options);
                return new BrazeClient(options, userIdProvider);
            }));
    }
}

namespace Norvalin.Braze.Objects
{
    public class ContentCardObject
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public string Image { get; set; }
        public long CreatedAt { get; set; }
        public long UpdatedAt { get; set; }
        public long ExpiresAt { get; set; }
        public Dictionary<string, string> Extras { get; set; } = new();
    }
}

namespace Norvalin.Braze.Responses
{
    public class ContentCardsResponse
    {
        public IList<ContentCardObject> Cards { get; set; } = new List<ContentCardObject>();
    }
}
