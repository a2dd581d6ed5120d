/*
 * Supplies the error-reporting settings for the Windows UI. Reporting is on only when the user
 * preferences flag is set, the DSN is a fixed string, and the app language comes from the language
 * service; the remaining services are handed to the base class.
 */
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Localization;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Windows.Managers.ErrorReporting
{
    public class UISentrySettingsService : SentrySettingsService
    {
        private readonly IPreferencesService _prefsService;
        private readonly ILanguageService _languageService;

        public UISentrySettingsService(
            IPreferencesService prefsService,
            ILocalizationService localizationService,
            ILanguageService languageService,
            IAppInfoService appInfoService,
            IEnvironmentService environmentService,
            IRegistryService registryService)
            : base(localizationService, appInfoService, environmentService, registryService)
        {
            // Throws if the preferences or language service is null.
            _prefsService = prefsService ?? throw new System.ArgumentNullException(nameof(prefsService));
            _languageService = languageService ?? throw new System.ArgumentNullException(nameof(languageService));
        }

        /// <summary>
        /// A missing Preferences object counts as disabled rather than throwing.
        /// </summary>
        public override bool Enabled => _prefsService.Preferences?.EnableSoldavel ?? false;

        public override string Dsn => "https://SENTRY_PUBLIC_KEY@sentry.example/SENTRY_PROJECT_ID";

        /// <summary>
        /// Null when no current language is set.
        /// </summary>
        public override string AppLanguage => _languageService.CurrentLanguage?.Name;
    }
}
