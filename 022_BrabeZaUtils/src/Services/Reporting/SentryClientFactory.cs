using Sentry;

namespace BrabeZa.Utils.Services.Reporting
{
    /// <inheritdoc />
    public class SentryClientFactory : ISentryClientFactory
    {
        /// <inheritdoc />
        public ISentryClient Create(SentryOptions options) => new SentryClient(options);
    }
}
