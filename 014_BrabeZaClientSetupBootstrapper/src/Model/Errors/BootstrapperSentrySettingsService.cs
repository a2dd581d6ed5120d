/*
 * Sentry settings for the bootstrapper, built on the shared SentrySettingsService base. Reporting
 * is switched on unconditionally and uses a fixed DSN. The SDK's internal logging follows the
 * Testing.SentryLogging flag of the shared bundle state. That flag is read each time the property
 * is queried, so later changes to the state take effect.
 */
using System;

using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Localization;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Errors
{
    public class BootstrapperSentrySettingsService : SentrySettingsService
    {
        private readonly IBundleStateService _bundleStateService;

        public BootstrapperSentrySettingsService(
            ILocalizationService localizationService,
            IAppInfoService appInfoService,
            IEnvironmentService environmentService,
            IRegistryService registryService,
            IBundleStateService bundleStateService
        ) : base(localizationService, appInfoService, environmentService, registryService)
        {
            this._bundleStateService = bundleStateService ?? throw new ArgumentNullException(nameof(bundleStateService));
        }

        public override bool Enabled => true;

        public override string Dsn => "https://YOUR_SENTRY_PUBLIC_KEY@YOUR_SENTRY_ORG.ingest.sentry.io/YOUR_SENTRY_PROJECT_ID";

        public override bool InternalLogging => this._bundleStateService.State.Testing.SentryLogging;
    }
}
