using Sentry;

namespace BrabeZa.Utils.Services.Reporting
{
    /// <summary>
    /// Creates a Sentry client for the given options.
    /// </summary>
    public interface ISentryClientFactory
    {
        ISentryClient Create(SentryOptions options);
    }
}
