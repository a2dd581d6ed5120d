/*
 * Manages the native Norvalin SDK from load to teardown. The constructor loads the native library,
 * GetSdk builds the SDK manager lazily and keeps it authenticated, and ResetSdk or Dispose tear it
 * down. The token, subscription and DIP accessors first check a feature flag and a mocks setting.
 * When no SDK can be made, they fall back to no-op implementations, so callers get an object
 * rather than null. The manager and the cached access token are shared state, and creating,
 * authenticating and disposing the manager happen under one lock.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using System;
using System.IdentityModel.Tokens.Jwt;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.Common.Shared.FeatureFlags;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using uniffi.dalnelor_auth;
using uniffi.dalnelor_dip;
using uniffi.dalnelor_instance_discovery;
using uniffi.dalnelor_subscriptions;
using uniffi.kp_token_lib;
using ClientSDK;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    internal class NorvalinSdk : INorvalinSdk, IDisposable
    {
        private readonly ILogger<NorvalinSdk> _logger;
        private readonly INorvalinSdkFactory _sdkFactory;
        private readonly INorvalinSdkConfigurationManager _configurationManager;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly ISharedLibraryTokenService _sharedLibraryTokenService;
        private readonly IOptions<TokenLibrarySettings> _tokenLibrarySettings;
        private readonly LibraryLoader _libraryLoader;
        /// <summary>
        /// Makes GetSdk and ResetSdk take turns, so concurrent callers do not build or dispose the
        /// manager at the same time.
        /// </summary>
        private readonly object _sdkCreationLock = new object();

        private dalnelor_manager.ISdkManager _sdkManager;
        /// <summary>
        /// Parsed form of the last access token sent to the SDK; its expiry decides when GetSdk
        /// authenticates again.
        /// </summary>
        private JwtSecurityToken _accessToken;

        private readonly JwtSecurityTokenHandler _jwtTokenHandler;

        public NorvalinSdk(ILogger<NorvalinSdk> logger,
            INorvalinSdkFactory sdkFactory,
            INorvalinSdkConfigurationManager configurationManager,
            IFeatureFlagProvider featureFlagProvider,
            ISharedLibraryTokenService sharedLibraryTokenService,
            IOptions<TokenLibrarySettings> tokenLibrarySettings)
        {
            _logger = logger;
            _sdkFactory = sdkFactory;
            _configurationManager = configurationManager;
            _featureFlagProvider = featureFlagProvider;
            _sharedLibraryTokenService = sharedLibraryTokenService;
            _tokenLibrarySettings = tokenLibrarySettings;
            _jwtTokenHandler = new JwtSecurityTokenHandler();
            try
            {
                _libraryLoader = new LibraryLoader();
                // Any copy of the library that is already loaded is freed before loading. A
                // failure is only logged, which can leave _libraryLoader null; Dispose allows for
                // this with ?.
                _libraryLoader.FreeSdk();
                _libraryLoader.LoadSdk();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error on loading token_lib.dll");
            }
        }

        ~NorvalinSdk()
        {
            // From the finalizer only the native library is freed, and managed teardown through
            // ResetSdk is skipped.
            Dispose(false);
        }

        public ITokenApi GetApiToken()
        {
            // With the flag off this returns a no-op, and in the Mocks environment a mock built
            // from the settings. Otherwise a null SDK, meaning no credentials, also falls back to
            // a no-op.
            if (!_featureFlagProvider.GetFlag<bool>("windows_xv_2710_pricing_tiers"))
            {
                return new NoOpTokenApi();
            }

            if (_tokenLibrarySettings.Value.Environment == TokenLibraryEnvironment.Mocks)
            {
                return new MockTokenApi(_tokenLibrarySettings);
            }

            var sdk = GetSdk();
            return sdk != null ? sdk.Tokens() : new NoOpTokenApi();
        }

        public ISubscriptions GetSubscriptions()
        {
            if (!_featureFlagProvider.GetFlag<bool>("windows_xv_2710_pricing_tiers"))
            {
                return new NoOpSubscriptions();
            }

            if (_tokenLibrarySettings.Value.Environment == TokenLibraryEnvironment.Mocks)
            {
                return new MockSubscriptions(_tokenLibrarySettings);
            }

            var sdk = GetSdk();
            return sdk != null ? sdk.Subscriptions() : new NoOpSubscriptions();
        }

        public uniffi.dalnelor_dip.IDipApi GetDipApi()
        {
            if (!_featureFlagProvider.GetFlag<bool>("windows_xv_2710_pricing_tiers"))
            {
                return new NoOpDipApi();
            }

            if (_tokenLibrarySettings.Value.Environment == TokenLibraryEnvironment.Mocks)
            {
                return new MockDipApi(_tokenLibrarySettings);
            }

            var sdk = GetSdk();
            return sdk != null ? sdk.Dip() : new NoOpDipApi();
        }

        public IInstanceDiscovery GetInstanceDiscovery()
        {
            // Unlike the other accessors, this one makes no feature flag or mocks check; only a
            // missing SDK leads to the no-op.
            var sdk = GetSdk();
            return sdk != null ? sdk.InstanceDiscovery() : new NoOpInstanceDiscovery();
        }

        public void ResetSdk()
        {
            lock (_sdkCreationLock)
            {
                // Each of the four sub-APIs is disposed as its FFI object before the manager
                // reference is dropped, so the next GetSdk builds a new manager.
                if (_sdkManager != null)
                {
                    ((uniffi.FFIObject<TokenApiSafeHandle>)_sdkManager.Tokens()).Dispose();
                    ((uniffi.FFIObject<SubscriptionsSafeHandle>)_sdkManager.Subscriptions()).Dispose();
                    ((uniffi.FFIObject<AuthApiSafeHandle>)_sdkManager.Authentication()).Dispose();
                    ((uniffi.FFIObject<DipApiSafeHandle>)_sdkManager.Dip()).Dispose();
                    _sdkManager = null;
                }
            }

            // Clearing the token forces authentication on the next GetSdk. This step and the
            // configuration manager's disposal run outside the lock.
            _accessToken = null;
            _configurationManager.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ResetSdk();
            }

            _libraryLoader?.FreeSdk();
        }

        private dalnelor_manager.ISdkManager GetSdk()
        {
            lock (_sdkCreationLock)
            {
                var credentials = _sharedLibraryTokenService.CopyCredentials();

                // Without credentials no manager is created or authenticated, and callers fall
                // back to no-op APIs.
                if (credentials == null)
                {
                    return null;
                }

                if (_sdkManager == null)
                {
                    var configuration = _configurationManager.NewConfiguration();

                    if (_sdkManager == null)
                    {
                        _sdkManager = _sdkFactory.GetSdk(configuration);
                    }
                }

                try
                {
                    // Example: a token whose ValidTo is 12:00 UTC is reused at 11:59 and sent
                    // again at 12:00 or later. _accessToken is set only after authentication
                    // succeeds, so a failure here is retried on the next call.
                    if (_accessToken == null || _accessToken.ValidTo <= DateTime.UtcNow)
                    {
                        _logger.LogInformation("Updating client sdk auth");
                        // The access token copied from the shared library service is the only
                        // credential value passed in.
                        var authCredentials = new AuthCredentials(credentials.AccessToken, string.Empty, string.Empty);
                        _sdkManager?.Authentication()?.AuthenticateWithXvLegacyAuthCredentials(authCredentials);
                        _accessToken = _jwtTokenHandler.ReadJwtToken(credentials.AccessToken);
                    }
                }
                catch (Exception e)
                {
                    // The error is logged and the manager is still returned, possibly
                    // unauthenticated.
                    _logger.LogError(e, "Error in creating sdk");
                }
                return _sdkManager;
            }
        }
    }
}
