/*
 * Connects the app to LaunchDarkly for one VPN subscription and keeps a feature flag store in
 * step, holding only flags whose keys start with "windows". Start hashes the subscription id,
 * builds a user tagged with OS, app version and country, creates the client, subscribes to flag
 * changes and reachability, then seeds the store. Change events update single flags, and a return
 * of connectivity brings the client online and reloads all flags. Stop flushes, unsubscribes and
 * disposes the client. _ldClient is the shared state, null before Start and after Stop.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary; using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared;
using BrabeZa.Services.Common;
using LaunchDarkly.Logging;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client;
using LaunchDarkly.Sdk.Client.Interfaces;
using Microsoft.Extensions.Logging;
using LDClient = LaunchDarkly.Sdk.Client.LdClient;
using LDConfiguration = LaunchDarkly.Sdk.Client.Configuration;
using LDUser = LaunchDarkly.Sdk.User;
using FlagValueChangeEvent = LaunchDarkly.Sdk.Client.Interfaces.FlagValueChangeEvent;
using System;
using System.Collections.Generic;
using BrabeZa.Common.Persistence;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public class FeatureFlagService : IFeatureFlagService
    {
        /// <summary>
        /// Five seconds, used as the background poll interval, as the wait given to the client
        /// factory, and as the wait for the client to come back online.
        /// </summary>
        private static readonly TimeSpan _maxTimeout = TimeSpan.FromSeconds(5);
/// <summary>
/// Used both to filter flag keys and as the client_os value sent with the user; a key such as
/// "windows.x" passes and "mac.x" does not.
/// </summary>
private const string _windowsFlagPrefix = "windows";

        private readonly ILogger<FeatureFlagService> _logger;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILdClientFactory _ldClientFactory;
        private readonly ILdMobileKeyProvider _ldMobileKeyProvider;
        private readonly IAppVersionHelper _appVersionHelper;
        private readonly IFeatureFlagStore _featureFlagStore;
        private readonly IInternetReachabilityService _internetReachabilityService;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IUserInformation _userInformation;        private readonly IWindowsClientAdapter _client;
        /// <summary>
        /// RefreshFeatureFlags and OnInternetReachabilityChanged use this without a null check, so
        /// they rely on Start having run.
        /// </summary>
        private ILdClient _ldClient;
        /// <summary>
        /// Seeded in the constructor, so a Connected event right after Start causes no reconnect if
        /// the app was already connected.
        /// </summary>
        private AppInternetConnectivityState _lastInternetConnectivityState;

        public FeatureFlagService(
            ILogger<FeatureFlagService> logger,
            ILoggerFactory loggerFactory,
            ILdClientFactory ldClientFactory,
            ILdMobileKeyProvider ldMobileKeyProvider,
            IAppVersionHelper appVersionHelper,
            IFeatureFlagStore featureFlagStore,
            IInternetReachabilityService internetReachabilityService,
            IBuildConfigurationHelper buildConfigurationHelper,
            IUserInformation userInformation,            IWindowsClientAdapter client
            )
        {
            _logger = logger;
            _loggerFactory = loggerFactory;
            _ldClientFactory = ldClientFactory;
            _ldMobileKeyProvider = ldMobileKeyProvider;
            _appVersionHelper = appVersionHelper;
            _featureFlagStore = featureFlagStore;
            _internetReachabilityService = internetReachabilityService;
            _buildConfigurationHelper = buildConfigurationHelper;
            _userInformation = userInformation;            _client = client;
            _lastInternetConnectivityState = _internetReachabilityService.InternetConnectivityState;
        }        public IEnumerable<FeatureFlag> GetAllFlags()
        {
            if (_ldClient == null)
            {
                // Return empty list
                return new List<FeatureFlag>();
            }

            // An empty store means flags are read live from the client; otherwise the store is
            // used. Both paths keep only windows-prefixed keys.
            return _featureFlagStore.GetFlags().Count == 0 ?
                FeatureFlagConverter.ToFeatureFlagList(_ldClient.AllFlags()).Where(f => f.FlagKey.StartsWith(_windowsFlagPrefix)) :
                FeatureFlagConverter.ToFeatureFlagList(_featureFlagStore.GetFlags()).Where(f => f.FlagKey.StartsWith(_windowsFlagPrefix));
        }

        public async ValueTask Start(ulong vpnSubscriptionId)
        {
            // Hashing keeps the raw subscription number out of the user key; 42 becomes the text
            // "42", returned as 64 lowercase hex characters of its SHA-256.
            string userId = GetSha256(vpnSubscriptionId.ToString());

            var ldConfig = LDConfiguration.Builder(_ldMobileKeyProvider.GetMobileKey()) // Mobile key
                .DataSource(Components.StreamingDataSource().BackgroundPollInterval(_maxTimeout))
                .DiagnosticOptOut(true)
                .EnableBackgroundUpdating(true)
                .Logging(LdMicrosoftLogging.Adapter(_loggerFactory)) // See https://launchdarkly.com/blog/using-feature-flags-and-logs-with-microsoft-extensions-logging/
                .Build();            string country = await GetCountry();
            var user = LDUser.Builder(userId) // Use hashed ID from the VpnSubscription
                .Anonymous(!_buildConfigurationHelper.IsDebug)
                .Custom("client_os", _windowsFlagPrefix)
                .Custom("app_version", _appVersionHelper.SemVer)
                .Country(country)
                .Build();

            _logger.LogDebug("Initializing LD for id {UserId}", userId);
            _ldClient = _ldClientFactory.GetClient(ldConfig, user, _maxTimeout);
            // Handlers are attached before the first refresh, and Stop removes both.
            _ldClient.FlagTracker.FlagValueChanged += OnFlagValueChanged;
            _internetReachabilityService.InternetReachabilityChanged += OnInternetReachabilityChanged;
            // Seeds the store so GetAllFlags reads from it once it holds any flag.
            RefreshFeatureFlags();
        }

        public void Stop()
        {
            if (_ldClient == null)
            {
                return;
            }

            // Queued analytics events are flushed while the client is still alive, before it is
            // disposed.
            _ldClient.Flush();

            _ldClient.FlagTracker.FlagValueChanged -= OnFlagValueChanged;
            _internetReachabilityService.InternetReachabilityChanged -= OnInternetReachabilityChanged;
            _ldClient.Dispose();
            // Clearing the field makes a second Stop a no-op and makes GetAllFlags return an empty
            // list.
            _ldClient = null;
        }

        internal void RefreshFeatureFlags()
        {
            var flags = _ldClient.AllFlags()
                .Where(x => x.Key.StartsWith(_windowsFlagPrefix))
                .ToDictionary(i => i.Key, i => i.Value);

            _featureFlagStore.RefreshFlags(flags);
        }

        internal void OnFlagValueChanged(object sender, FlagValueChangeEvent e)
        {
            _logger.LogInformation("Flag with key '" + e.Key + "' has been modified, updating other services.");

            // Only windows flags are passed to the store by this handler.
            if (!e.Key.StartsWith(_windowsFlagPrefix))
            {
                _logger.LogDebug("Detected changes to non-windows flags. Returning ");
                return;
            }

            _featureFlagStore.UpdateFlag(e);
        }

        internal void OnInternetReachabilityChanged(GetInternetReachabilityReply obj)
        {
            // Only a move into Connected from another state brings the client online and reloads
            // flags; Connected to Connected and moves away from Connected just record the new
            // state as the last one.
            if (obj.State == AppInternetConnectivityState.Connected && _lastInternetConnectivityState != AppInternetConnectivityState.Connected)
            {
                // SetOffline waits up to _maxTimeout and reports whether the client got online; on
                // false the store is left unchanged and the failure is logged.
                if (_ldClient.SetOffline(false, _maxTimeout))
                {
                    _logger.LogInformation("Internet available, refreshing feature flags and notifiying running services.");
                    RefreshFeatureFlags();
                }
                else
                {
                    _logger.LogError($"LaunchDarkly failed to reconnect when internet reachability changed from {_lastInternetConnectivityState} to {obj.State}.");
                }
            }                _lastInternetConnectivityState = obj.State;        }

        private async ValueTask<string> GetCountry()
        {

            // The cached non-VPN status is tried first, with a live fetch as fallback when it
            // yields null or empty.
            string country = _client.LastKnownNonVpnConnStatus()?.CountryCode;            
            // Use this block if the above reads are not reliable due to UI race conditions.
            if (string.IsNullOrEmpty(country))
            {
                var connStatusResponse = await _client.FetchConnStatusAsync();
                country = connStatusResponse?.Result?.CountryCode;
            }

            _logger.LogDebug("Retrieved Connection Status for LaunchDarkly: {@Country}", country);
            // A missing country is logged as an error but still returned, so the user is built
            // without one.
            if (string.IsNullOrEmpty(country))
            {
                _logger.LogError("Failed to retrieve Connection Status for LaunchDarkly: {@Country}", country);
            }
            return country;
        }        private string GetSha256(string id)
        {
            using SHA256 sha256 = SHA256.Create();

            var idBytes = Encoding.UTF8.GetBytes(id);
            var hash = sha256.ComputeHash(idBytes);
            // ToHexString gives uppercase hex, lowered so an id always maps to the same key text.
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
