/*
 * Configures and starts Sentry error reporting and filters every outgoing event. Init prepares the
 * local cache, builds SentryOptions from the build configuration and settings, and registers
 * ProcessSentryEvent as the before-send hook. It then hands the options to the SDK proxy and
 * returns that proxy's disposable to the caller. Each event is dropped unless reporting is
 * enabled; otherwise it passes through the throttler.
 */
using System;
using BrabeZa.Common.Sentry;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Sentry;
using BrabeZa.Services.Common;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Sentry;

namespace BrabeZa.Common.Sentry
{
    public class SentryManager : ISentryManager
    {
        private const string _internalDsn = "";
        private const string _productionDsn = "https://YOUR_SENTRY_KEY@YOUR_ORG.ingest.sentry.io/YOUR_PROJECT_ID";

        private readonly ISentrySdkProxy _sentrySdkProxy;
        private readonly IOptionsMonitor<SentrySettings> _sentrySettings;
        private readonly ISentryCacheManager _cacheManager;
        private readonly ILogger<SentryManager> _logger;
        private readonly ISentryThrottler _throttler;
        private readonly string _uiVersion;
        private readonly IBuildConfigurationHelper _build;
        private readonly global::Sentry.Extensibility.IDiagnosticLogger _diagnosticLogger;

        public SentryManager(
            ISentrySdkProxy sentrySdkProxy,
            IAppVersionHelper versionHelper,
            IOptionsMonitor<SentrySettings> sentrySettings,
            ISentryCacheManager cacheManager,
            ILogger<SentryManager> logger,
            ISentryThrottler throttler,
            IBuildConfigurationHelper build,
            global::Sentry.Extensibility.IDiagnosticLogger diagnosticLogger = null)
        {
            _sentrySdkProxy = sentrySdkProxy;
            _sentrySettings = sentrySettings;
            _cacheManager = cacheManager;
            _logger = logger;
            _throttler = throttler;
            _uiVersion = versionHelper.VersionWithBuildFlavor;
            _build = build;
            _diagnosticLogger = diagnosticLogger;
        }


        public IDisposable Init()
        {
            _logger.LogInformation("Initializing Sentry cache");
            // The cache folder is passed to Sentry only when TryInit succeeds. Otherwise
            // CacheDirectoryPath stays null, and Sentry keeps no offline cache.
            var cacheIsSetUp = _cacheManager.TryInit();

            // The DSN follows the build configuration, with internal builds getting _internalDsn
            // and all others _productionDsn. Release uses the version with build flavor.
            var options =
                new SentryOptions
                {
                    Dsn = _build.BuildConfig.IsInternal() ? _internalDsn : _productionDsn,
                    MaxBreadcrumbs = 50,
                    CacheDirectoryPath = cacheIsSetUp ? _sentrySettings.CurrentValue?.CacheFolder?.ToString() : null,
                    AttachStacktrace = true, // Sends stack traces for captured messages (not only for captured exceptions).
                    Release = _uiVersion,
                    Environment = _build.GetEnvironmentName(),
                    AutoSessionTracking = true,
                    Debug = _sentrySettings.CurrentValue?.InternalLogging ?? false,
                    DiagnosticLogger = _diagnosticLogger
                };
            // Returning null from this hook makes the SDK discard the event. The second callback
            // argument, the hint, is ignored.
            options.SetBeforeSend((sentryEvent, _) => ProcessSentryEvent(sentryEvent));
            // With the shown SentrySdkProxy this can be null when a debug build disallows Sentry,
            // so callers must tolerate a null handle.
            return _sentrySdkProxy.Init(options);
        }

        private SentryEvent ProcessSentryEvent(SentryEvent eventToProcess)
        {
            _logger.LogInformation($"Processing Sentry event {eventToProcess.EventId}");

            // CurrentValue is read per event, so changing the setting at runtime takes effect
            // without reinitializing. Missing settings or a null flag count as disabled.
            if (_sentrySettings.CurrentValue?.EnableSOLDAVEL != true)
            {
                _logger.LogInformation("Reporting is disabled by user, skipping event");
                return null;
            }

            try
            {
                // Whatever event the throttler returns is what gets sent; null means suppress it.
                var e = _throttler.Throttle(eventToProcess);
                if (e != null)
                {
                    return e;
                }

                _logger.LogInformation("Event is throttled, skipping");
                return null;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error checking Sentry throttling");
                // A throttler failure errs toward reporting, so the original event is sent
                // unthrottled.
                return eventToProcess;
            }
        }
    }
}
