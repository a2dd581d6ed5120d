/*
 * Builds the single SDK configuration object that this class owns, and rebuilds it whenever asked.
 * NewConfiguration first releases any previous configuration through Dispose. It then resolves the
 * SDK environment from the token library settings, gets that environment's domain set with
 * optional mock overrides, and applies client details, callbacks, cache path, license, logging and
 * HTTP behaviour. The _configuration field is shared with RefreshFeatureFlag. The feature flag
 * handler is attached only after a configuration is fully set up and detached before it is
 * released, so flag changes can switch the HTTP call behaviour of the live configuration while the
 * app runs.
 */
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Services.Common;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using uniffi.dalnelor_configuration;
using Environment = uniffi.dalnelor_configuration.Environment;

namespace BrabeZa.AppService.Implementation.KapeTokenLibrary
{
    // The reason for this class being an individual object is to allow for sdk configuration changes while the app is running

    internal class NorvalinSdkConfigurationManager : INorvalinSdkConfigurationManager
    {
        /// <summary>
        /// Every new configuration starts with this behaviour, whatever the feature flag currently
        /// holds. Only a later flag change event can switch it.
        /// </summary>
        private const HttpCallBehavior _defaultHttpCallBehavior = HttpCallBehavior.ToLive;

        /// <summary>
        /// License string handed to the SDK through SetLicense on each new configuration.
        /// </summary>
        private const string _license = "YOUR_SDK_LICENSE";

        /// <summary>
        /// Supplies both the default domain set for an environment and the configuration object
        /// built from those domains.
        /// </summary>
        private readonly INorvalinSdkConfigurationFactory _sdkConfigurationFactory;
        private readonly IOptions<TokenLibrarySettings> _tokenLibSettings;
        private readonly IAppVersionHelper _appVersionHelper;
        private readonly IReadOnlyClassesRegistryStorage _registryStorage;
        /// <summary>
        /// One object serves as the HTTP, state, storage and log callback for the SDK.
        /// </summary>
        private readonly ITokenLibraryCallback _tokenLibraryCallback;
        private readonly IFeatureFlagProvider _featureFlagProvider;

        /// <summary>
        /// Current configuration. It is null before the first NewConfiguration call and after
        /// Dispose, and RefreshFeatureFlag writes to whatever it holds.
        /// </summary>
        private IConfiguration _configuration;

        /// <summary>
        /// Only stores its dependencies. No configuration exists until NewConfiguration is called.
        /// </summary>
        public NorvalinSdkConfigurationManager(INorvalinSdkConfigurationFactory sdkConfigurationFactory,
                                           IOptions<TokenLibrarySettings> tokenLibSettings,
                                           IAppVersionHelper appVersionHelper,
                                           IFeatureFlagProvider featureFlagProvider,
                                           IReadOnlyClassesRegistryStorage registryStorage,
                                           ITokenLibraryCallback tokenLibraryCallback)
        {
            _sdkConfigurationFactory = sdkConfigurationFactory;
            _tokenLibSettings = tokenLibSettings;
            _appVersionHelper = appVersionHelper;
            _featureFlagProvider = featureFlagProvider;
            _registryStorage = registryStorage;
            _tokenLibraryCallback = tokenLibraryCallback;
        }

        public IConfiguration NewConfiguration()
        {
            // Detaching first means a repeated call cannot leave the handler attached twice. It
            // also keeps the handler from firing while the old configuration is being released and
            // replaced. Removing a handler that is not attached is a no-op.
            _featureFlagProvider.FeatureFlagsChanged -= RefreshFeatureFlag;

            if (_configuration != null)
            {
                // Releases the previous configuration, detaches the handler again and clears the
                // field before the replacement is built.
                Dispose();
            }

            var settingsEnv = _tokenLibSettings.Value.Environment;
            var sdkEnv = GetSdkEnvironment(settingsEnv);
            // Domains must be resolved, mock overrides included, before this call, because the
            // factory builds the configuration from them.
            _configuration = _sdkConfigurationFactory.GetConfiguration(GetDomains(sdkEnv));
            _configuration.SetClientDetails(GetClientDetails());
            // Passes the same mapped environment that chose the domains, so the two always agree.
            _configuration.SetEnvironment(sdkEnv);
            _configuration.SetHttpCallback(_tokenLibraryCallback);
            _configuration.SetStateCallback(_tokenLibraryCallback);
            _configuration.SetStorageCallback(_tokenLibraryCallback);
            // The SDK cache lives in a TokenLib folder under the ProgramData disk area.
            _configuration.SetCacheFilePath(new DiskFolder(DiskArea.ProgramData, "TokenLib").ToString());
            _configuration.SetLicense(_license);
            _configuration.SetLogCallback(_tokenLibraryCallback);
            _configuration.SetMaxLogLevel(CallbackLogLevel.Info);
            _configuration.SetHttpCallBehavior(_defaultHttpCallBehavior);
            // Two PEM-encoded certificates are joined with CRLF line endings into one string for
            // the auth service's HTTPS connection.
            _configuration.SetWireguardAuthServiceHttpsCertificatePem("-----BEGIN CERTIFICATE-----\r\nMIIF+DCCA+CgAwIBAgIBATANBgkqhkiG9w0BAQ0FADCBhDELMAkGA1UEBhMCVkcx\r\nDDAKBgNVBAgMA0JWSTETMBEGA1UECgwKRXhwcmVzc1ZQTjETMBEGA1UECwwKRXhw\r\ncmVzc1ZQTjEWMBQGA1UEAwwNRXhwcmVzc1ZQTiBDQTElMCMGCSqGSIb3DQEJARYW\r\nc3VwcG9ydEBleHByZXNzdnBuLmNvbTAeFw0xNTEwMjEwMDAwMDBaFw0yNjA0MDEy\r\nMTEyMDBaMIGEMQswCQYDVQQGEwJWRzEMMAoGA1UECAwDQlZJMRMwEQYDVQQKDApF\r\neHByZXNzVlBOMRMwEQYDVQQLDApFeHByZXNzVlBOMRYwFAYDVQQDDA1FeHByZXNz\r\nVlBOIENBMSUwIwYJKoZIhvcNAQkBFhZzdXBwb3J0QGV4cHJlc3N2cG4uY29tMIIC\r\nIjANBgkqhkiG9w0BAQEFAAOCAg8AMIICCgKCAgEAxzXvHZ25OsESKRMQFINHJNqE\r\n9kVRLWJS50oVB2jxobudPhCsWvJSApvar8CB2RrqkVMhXu2HT3FBtDL91INg070q\r\nAyjjRpzEbDPWqQ1+G0tk0sjiJt2mXPJK2IlNFnhe6rTs09Pkpcp8qRhfZay/dIlm\r\nagohQAr4JvYL1Ajg9A3sLb8JkY03H6GhOF8EKYTqhrEppCcg4sQKQhNSytRoQAm8\r\nTa+tnTYIedwWpqjUXP9YXFOvljPaixfYug24eAkpTjeuWTcELSyfnuiBeK+z9+5O\r\nYunhqFt2QZMq33kLFZGMN2gHRCzngxxphurypsPRo7jiFgQI1yLt8uZsEZ+otGEK\r\n91jjKfOC+g9TBy2RUtxk1neWcQ6syXDuc3rBNrGA8iM0ZoEqQ1BC8xWr3NYlSjqN\r\n+1mgpTAX3/Dxze4GzHd7AmYaYJV8xnKBVNphlMlg1giCAu5QXjMxPbfCgZiEFq/u\r\nq0SOKQJeT3AI/uVPSvwCMWByjyMbDpKKAK8Hy3UT5m4bCNu8J7bxj+vdnq0A2HPw\r\ntF0FwBl/TIM3zNsyFrZZ0j6jLRT50mFsgDBKcD4L/J5rjdCsKPu5rodhxe38rCx2\r\nGknP1Zkov4yoVCcR48+CQwg3oBkq0/EflvWUvcYApzs9SomUM/g+8Q/V0WOfJmFW\r\nuxN9YntZlnzHRSRjrvMCAwEAAaNzMHEwHQYDVR0OBBYEFIzmQGj8xS+0LLklwqHD\r\n45VVOZRJMB8GA1UdIwQYMBaAFIzmQGj8xS+0LLklwqHD45VVOZRJMA8GA1UdEwEB\r\n/wQFMAMBAf8wCwYDVR0PBAQDAgEGMBEGCWCGSAGG+EIBAQQEAwIBFjANBgkqhkiG\r\n9w0BAQ0FAAOCAgEAbHfuMKtojm1NgX7qSU2Rm2B5L8G0FuFP0L40dj8O5WHt45j2\r\nz8coMK90vrUnQEZNQmRzot7v3XjVzVlxBWYSsCEApTsSDNi/4BNFP8H/BUUtJuy2\r\nGFTO4wDVJnqNkZOHBmyVD75s1Y+W8a+zB4jkMeDEhOHZdwQ0l1fJDDgXal5f1UT5\r\nF5WH6/RwHmWTwX4GxuCiIVtx70CjkXqhM8yZtTp1UtHLRNYcNSIes0vrAPHPgoA5\r\nz9B8UvsOjuP+mfcjzi0LGGrY+2pJu0BKO2dRnarIZZABETIisI3FokoTszx5jpRP\r\nyxyUTuRDKWHrvi0PPtOmC8nFahfugWFUi6uBsqCaSeuex+ahnTPCq0b1l0Ozpg0Y\r\neE8CW1TL9Y92b01up2c+PP6wZOIm3JyTH+L5smDFbh80V42dKyGNdPXMg5IcJhj3\r\nYfAy4k8h/qbWY57KFcIzKx40bFsoI7PeydbGtT/dIoFLSZRLW5bleXNgG9mXZp27\r\n0UeEC6CpATCS6uVl8LVT1I02uulHUpFaRmTEOrmMxsXGt6UAwYTY55K/B8uuID34\r\n1xKbeC0kzhuN2gsL5UJaocBHyWK/AqwbeBttdhOCLwoaj7+nSViPxICObKrg3qav\r\nGNCvtwy/fEegK9X/wlp2e2CFlIhFbadeXOBr9Fn8ypYPP17mTqe98OJYM04=\r\n-----END CERTIFICATE-----\r\n-----BEGIN CERTIFICATE-----\r\nMIIGqjCCBJKgAwIBAgIUfTu1OKHHguAcfIyUn3CIZl2EMDcwDQYJKoZIhvcNAQEN\r\nBQAwgYUxCzAJBgNVBAYTAlZHMQwwCgYDVQQIDANCVkkxEzARBgNVBAoMCkV4cHJl\r\nc3NWUE4xEzARBgNVBAsMCkV4cHJlc3NWUE4xFzAVBgNVBAMMDkV4cHJlc3NWUE4g\r\nQ0EzMSUwIwYJKoZIhvcNAQkBFhZzdXBwb3J0QGV4cHJlc3N2cG4uY29tMCAXDTI0\r\nMTEwNjA0MzE1M1oYDzIxMjQxMDEzMDQzMTUzWjCBhTELMAkGA1UEBhMCVkcxDDAK\r\nBgNVBAgMA0JWSTETMBEGA1UECgwKRXhwcmVzc1ZQTjETMBEGA1UECwwKRXhwcmVz\r\nc1ZQTjEXMBUGA1UEAwwORXhwcmVzc1ZQTiBDQTMxJTAjBgkqhkiG9w0BCQEWFnN1\r\ncHBvcnRAZXhwcmVzc3Zwbi5jb20wggIiMA0GCSqGSIb3DQEBAQUAA4ICDwAwggIK\r\nAoICAQCWIv5F4B+LjenICyenASeml80jllmV71080/XPSA9NaygXLr5ui9NPyjKr\r\nn7vL74HnmCEgPEU0yysWCY29pnF7yid182pl8CMM+naAcIDFJd6jR4YfWmJZ4Djj\r\n9w3WK/pIWw/gXl3UPyqiN7TziainkH4RFM/S0/08IOjYvqD7HhcxZFj5cfWo/wW7\r\nlHNmlnDkQx/FuYEqLCfBKoLer2kVPHu0b/QdLZ4cp/dLAuFjbQdaxXsywMxLldRs\r\n8ToMaFuoWdrJkohlmBlXqt1IGKUUht4Ju2Nqdgi8CsMd63XAWit+Gr+d+0AI4nkf\r\nt5PpNjfulbGlyZLqXSd4D96s3nQqVzjZczTAYNxT6yVZ8K0IDbRbEFGvBZ5n/5jN\r\nQaqTTm7yNcrmqbfL8EFeDWAZmY33SSgTP4fsA0HC3G3bcuxBk0pcBqCvFYxDPzsf\r\nVXlb1Uw3lZyY1Km4AsDQqZQdl5ZRFIEklZdsNELVNveyusPlLAQunwRIEFnYzZTC\r\nwhMc9sOY8DsaC1Zcn1dlPenetxMacHC4vOtqgekMubH9pFrqutA2c3Ck1fRxDUXw\r\n6AbRrZRX/BrHegfE1GkKKXwUuazSi+3FbBniu4a7bV2RFLYo8Gmo01DzMK5/0rGi\r\nlpW8mU1q6YwHYSKlxutwN2BWJtXc4dzqE5A5TnfoZgp0gZHOhwIDAQABo4IBDDCC\r\nAQgwDwYDVR0TAQH/BAUwAwEB/zAdBgNVHQ4EFgQUM9vH/Agamn13MFeU9ctFB5cu\r\nlQIwgcUGA1UdIwSBvTCBuoAUM9vH/Agamn13MFeU9ctFB5culQKhgYukgYgwgYUx\r\nCzAJBgNVBAYTAlZHMQwwCgYDVQQIDANCVkkxEzARBgNVBAoMCkV4cHJlc3NWUE4x\r\nEzARBgNVBAsMCkV4cHJlc3NWUE4xFzAVBgNVBAMMDkV4cHJlc3NWUE4gQ0EzMSUw\r\nIwYJKoZIhvcNAQkBFhZzdXBwb3J0QGV4cHJlc3N2cG4uY29tghR9O7U4oceC4Bx8\r\njJSfcIhmXYQwNzAOBgNVHQ8BAf8EBAMCAYYwDQYJKoZIhvcNAQENBQADggIBABZt\r\nroQt7d8yy8CN60ErYPbLcwf93iZxDyvqSOqV6si7A4sF0KGDnS6zznsn9aJ+ZNYR\r\nYAI0WtabIkq1mtmdw1fMnC34ywl/28AcumdBM8gv48bE58pwySOeYZNPC+4yTCHI\r\nzc322ojP2YhLRKUM0IH9+N3IxmoCFIdEKbGiXEsW4zZahWRBgxr2Ew3D6N8RKsdM\r\nrSPw7lvW9eSs3s88lYXF+FtGp5Wid9bzmCa3tgySA7gmNAkLNbm2O8NdM8gBIlCD\r\nOI3u8FC7SDS7QyoMn8oeRxlkBkby5OKsZ5j10hSDHEdGrHqNn1bAGfpuRfZVg9kP\r\nvnTomjCo2TcD1Ig6iOt6IAKAaOZNgYYT/5ttA8q4Uum8lTYdtQRTWDWHBKYcMjvh\r\nWwvhjumYnlN6eaGhsHZEsFBpgHwV454zTMRX6oRbdaJwBGYhODoI3hxB14zqiK/B\r\nJi9mq2OQOrfh2MBBrV1w63YkJ0rxXs1PEhx1iI7zjLtGMgBzG2Y7sAa/z3Uo6uAa\r\nA7jj+eig3bmZ5Iatw1pfqEQT/M1A/H5aUYq4KOPBB8AkRzpHty003CJrYcr+Lsdo\r\ntRTiqYxB9QAqs7u5WZ82XiYOImN3SgrTcJQPHXWtbUmsx6pxCkHelMMgWCfPSkWG\r\nBQCYm/vuOx6Ysea22jH0zuy8GCTYASy7w6ks9JBe\r\n-----END CERTIFICATE-----");

            // Attached last, so a flag change can only reach a configuration whose setup is
            // complete.
            _featureFlagProvider.FeatureFlagsChanged += RefreshFeatureFlag;
            return _configuration;
        }

        /// <summary>
        /// Can be called on its own as well as from NewConfiguration. Calling it twice is harmless,
        /// because the second call detaches nothing and finds a null field.
        /// </summary>
        public void Dispose()
        {
            // The cast means only the concrete Configuration type is disposed. Any other
            // IConfiguration implementation is simply dropped.
            _featureFlagProvider.FeatureFlagsChanged -= RefreshFeatureFlag;
            (_configuration as Configuration)?.Dispose();
            _configuration = null;
        }

        /// <summary>
        /// Maps the settings enum onto the SDK enum: Staging to Staging, Production to Production,
        /// and BuiltInMocks to Mock. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private Environment GetSdkEnvironment(TokenLibraryEnvironment environment)
        {
            switch (environment)
            {
                case TokenLibraryEnvironment.Staging: return Environment.Staging;
                case TokenLibraryEnvironment.Production: return Environment.Production;
                case TokenLibraryEnvironment.BuiltInMocks: return Environment.Mock;
            }
            throw new ArgumentOutOfRangeException(nameof(environment));
        }

        /// <summary>
        /// Starts from the factory's default domains for the environment and replaces each one
        /// whose mock entry carries a URL. For example, if only JwksApiDomain has a Url, that one
        /// domain changes and the other seventeen keep their defaults. With no Mocks section, all
        /// defaults stand in every environment.
        /// </summary>
        private IDomains GetDomains(Environment environment)
        {
            IDomains domains = _sdkConfigurationFactory.GetDomains(environment);
            TokenLibraryMocksSettings mocks = _tokenLibSettings.Value.Mocks;
            if (mocks != null)
            {
                OverrideDomain(mocks.JwksApiDomain, domains.SetJwksApiDomain);
                OverrideDomain(mocks.PcrsApiDomain, domains.SetPcrsApiDomain);
                OverrideDomain(mocks.CatApiDomain, domains.SetCatApiDomain);
                OverrideDomain(mocks.SrsApiDomain, domains.SetSrsApiDomain);
                OverrideDomain(mocks.DbsApiDomain, domains.SetDbsApiDomain);
                OverrideDomain(mocks.DtsApiDomain, domains.SetDtsApiDomain);
                OverrideDomain(mocks.BtsApiDomain, domains.SetBtsApiDomain);
                OverrideDomain(mocks.SmsApiDomain, domains.SetSmsApiDomain);
                OverrideDomain(mocks.IdpApiDomain, domains.SetIdpApiDomain);
                OverrideDomain(mocks.EssApiDomain, domains.SetEssApiDomain);
                OverrideDomain(mocks.OtpEsimApiDomain, domains.SetOtpEsimApiDomain);
                OverrideDomain(mocks.OtpEsimPurchaseDomain, domains.SetOtpEsimPurchaseDomain);
                OverrideDomain(mocks.OpenidApiDomain, domains.SetOpenidApiDomain);
                OverrideDomain(mocks.SgApiDomain, domains.SetSgApiDomain);
                OverrideDomain(mocks.InstanceDiscoveryApiDomain, domains.SetInstanceDiscoveryApiDomain);
                OverrideDomain(mocks.MetricsApiDomain, domains.SetMetricsApiDomain);
                OverrideDomain(mocks.ApsApiDomain, domains.SetApsApiDomain);
                OverrideDomain(mocks.SupportApiDomain, domains.SetSupportApiDomain);
            }
            return domains;
        }

        /// <summary>
        /// Applies the override only when both the mock entry and its Url are non-null. An empty
        /// Url string still counts as an override.
        /// </summary>
        private static void OverrideDomain(MockApiDomain mock, Action<string> setDomain)
        {
            if (mock?.Url != null)
            {
                setDomain(mock.Url);
            }
        }

        private ClientDetails GetClientDetails()
        {
            // Reads the CurrentVersion.ReleaseId value through registry storage, under the Windows
            // NT key path, to report as the OS build.
            string osBuild = _registryStorage.Load<string>("CurrentVersion.ReleaseId", "SOFTWARE\\Microsoft\\Windows NT\\");
            return new ClientDetails(ClientOs.Windows, osBuild, _appVersionHelper.VersionWithBuildFlavor, null, null);
        }

        /// <summary>
        /// Receives the names of the flags that changed. The handler reacts only when that list
        /// contains this flag: true selects ToLive, and false selects ToCache on the current
        /// configuration.
        /// </summary>
        private void RefreshFeatureFlag(List<string> flags)
        {
            if (flags.Contains("windows-kdt-2539-dss"))
            {
                _configuration.SetHttpCallBehavior(_featureFlagProvider.GetFlag<bool>("windows-kdt-2539-dss")
                    ? HttpCallBehavior.ToLive
                    : HttpCallBehavior.ToCache);
            }
        }
    }
}
