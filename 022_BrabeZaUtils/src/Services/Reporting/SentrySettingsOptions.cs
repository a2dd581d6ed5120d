/*
 * Supplies Sentry settings through IOptions, by default a throttling limit of 50 with the shared
 * default reset time.
 */
using BrabeZa.Common.Shared.Sentry;
using Microsoft.Extensions.Options;

namespace BrabeZa.Utils.Services.Reporting
{
    public class SentrySettingsOptions : IOptions<SentrySettings>
    {
        public static readonly SentrySettings DefaultValue = new SentrySettings
        {
            ThrottlingLimit = 50,
            ThrottlingResetTime = SentrySettings.DefaultThrottlingResetTime
        };

        public SentrySettings Value { get; set; } = DefaultValue;
    }
}
