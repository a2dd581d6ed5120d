/*
 * A thin wrapper over the static SentrySdk, so callers can depend on an interface. Init skips
 * Sentry entirely in debug builds unless AllowInDebug is true, returning null instead of a
 * disposable. Otherwise it starts the SDK and tags the scope with the stored user id.
 */
using System;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Sentry;
using Microsoft.Extensions.Options;
using Sentry;

namespace BrabeZa.Common.Sentry
{
    public class SentrySdkProxy : ISentrySdkProxy
    {
        private readonly IBuildConfigurationHelper _buildHelper;
        private readonly IUserInformation _userInformation;
        private readonly IOptions<SentrySettings> _settings;

        public SentrySdkProxy(IBuildConfigurationHelper buildHelper, IUserInformation userInformation, IOptions<SentrySettings> settings)
        {
            _buildHelper = buildHelper ?? throw new ArgumentNullException(nameof(buildHelper));
            _userInformation = userInformation ?? throw new ArgumentNullException(nameof(userInformation));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public IDisposable Init(SentryOptions configureOptions)
        {
            // A null settings Value counts as not allowed.
            if (_buildHelper.IsDebug && _settings.Value?.AllowInDebug != true)
            {
                return null;
            }
            var disposable = SentrySdk.Init(configureOptions);
            SentrySdk.ConfigureScope(scope =>
            {
                // GetUserId is called once, here at init. If no id exists yet, the user Id is
                // null, and an id created later is not picked up.
                scope.User = new SentryUser
                {
                    Id = _userInformation.GetUserId()
                };
            });
            return disposable;
        }

        public void CaptureException(Exception exception)
        {
            SentrySdk.CaptureException(exception);
        }
    }
}
