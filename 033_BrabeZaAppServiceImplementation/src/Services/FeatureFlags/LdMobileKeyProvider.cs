/*
 * Chooses the LaunchDarkly mobile key for the current build configuration. Alpha, Beta and Release
 * each get their own key, the two integration test configurations share the production test key,
 * and CI falls back to the test key like any configuration not listed.
 */
using BrabeZa.Common.Shared.BuildConfig;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public class LdMobileKeyProvider : ILdMobileKeyProvider
    {
        private const string _integrationTestsTestKey = "<LD_MOBILE_KEY_INTEGRATION_TESTS_TEST>";
        private const string _integrationTestsProdKey = "<LD_MOBILE_KEY_INTEGRATION_TESTS_PROD>";
private const string _clientSideAppsAlphaKey = "<LD_MOBILE_KEY_ALPHA>";
        private const string _clientSideAppsBetaKey = "<LD_MOBILE_KEY_BETA>";
        private const string _clientSideAppsReleaseKey = "<LD_MOBILE_KEY_RELEASE>";

        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        public LdMobileKeyProvider(IBuildConfigurationHelper buildConfigurationHelper)
        {
            _buildConfigurationHelper = buildConfigurationHelper;
        }

        public string GetMobileKey()
        {
            // The discard arm means a new BuildConfiguration value silently uses the integration
            // test key rather than failing.
            return _buildConfigurationHelper.BuildConfig switch
            {
                BuildConfiguration.Alpha => _clientSideAppsAlphaKey,
                BuildConfiguration.Beta => _clientSideAppsBetaKey,
                BuildConfiguration.Release => _clientSideAppsReleaseKey,
                BuildConfiguration.CI => _integrationTestsTestKey,
                BuildConfiguration.IntTest or BuildConfiguration.IntTestProd => _integrationTestsProdKey,
                _ => _integrationTestsTestKey
            };
        }
    }
}
