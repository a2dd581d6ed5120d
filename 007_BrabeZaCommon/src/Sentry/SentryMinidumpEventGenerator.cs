/*
 * Builds the JSON event that accompanies a minidump upload, carrying the environment name, the app
 * version as release, and a tags object. Example: passing "abc" yields tags {"app_version":"abc"},
 * while null or "" yields an empty tags object {}.
 */
using System;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Services.Common;
using Newtonsoft.Json;

namespace BrabeZa.Common.Sentry
{
    public class SentryMinidumpEventGenerator : ISentryMinidumpEventGenerator
    {
        private readonly IAppVersionHelper _appVersionHelper;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;

        public SentryMinidumpEventGenerator(
            IAppVersionHelper appVersionHelper,
            IBuildConfigurationHelper buildConfigurationHelper)
        {
            _appVersionHelper = appVersionHelper;
            _buildConfigurationHelper = buildConfigurationHelper;
        }

        public string GenerateEvent(string xvclientVersion)
        {
            object xvclientTags;

            if (!string.IsNullOrEmpty(xvclientVersion))
            {
                xvclientTags = new {
                    app_version = xvclientVersion
                };
            }
            else
            {
                // A plain object serializes to {}, so the tags field is present in the JSON even
                // without a version.
                xvclientTags = new object();
            }

            var envelope = new {
                environment = _buildConfigurationHelper.GetEnvironmentName(),
                release     = _appVersionHelper.Version,
                tags        = xvclientTags
            };

            return JsonConvert.SerializeObject(envelope);
        }
    }
}
