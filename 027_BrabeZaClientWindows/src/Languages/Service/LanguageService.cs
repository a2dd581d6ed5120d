/*
 * Chooses and applies the UI language from a fixed list. Activating a language switches the
 * resource dictionary and the current culture, loads location-name translations and records the
 * result. Startup goes through ActivateSavedOrDefault, which tries the language saved in settings,
 * then one matching the system UI culture, then English. Only the last attempt is allowed to
 * throw. A saved choice is kept as a code in settings and as a name in side storage.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services.Localization;

#endregion

namespace BrabeZa.Client.Windows.Languages.Service
{
    public class LanguageService : ILanguageService, ILocationLanguageService
    {
        protected readonly ISettingsService _settings;
        protected readonly ITypedStorage _sideStorage;
        protected readonly ILocalizationService _localizationService;

        protected readonly ILocalizationResourcesService _resourcesService;

        private IDictionary<string, string> _locations = new Dictionary<string, string>();

        #region Constructors

        public LanguageService(
            ISettingsService settings,
            [Import("PreferencesSideStorage")] ITypedStorage sideStorage,
            ILocalizationService localizationService,
            ILocalizationResourcesService resourcesService)
        {
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _sideStorage = sideStorage ?? throw new ArgumentNullException(nameof(sideStorage));
            _localizationService = localizationService ?? throw new ArgumentNullException(nameof(localizationService));
            _resourcesService = resourcesService ?? throw new ArgumentNullException(nameof(resourcesService));

            // Read once at construction, so it reflects the culture in effect before any Activate
            // call changes it.
            OperatingSystemCultureName = _localizationService.CurrentCulture.Name;

            Languages = Langs.All;
            DefaultLanguage = Langs.English;
        }

        #endregion

        #region Properties

        public IEnumerable<Language> Languages { get; }

        public Language DefaultLanguage { get; }

        public Language CurrentLanguage { get; protected set; }

        public string OperatingSystemCultureName { get; protected set; }

        public System.Globalization.CultureInfo CurrentCulture { get; protected set; }

        #endregion

        #region Public Methods

        public Language Get(string code)
        {
            // SingleOrDefault returns null for an unknown code and throws if two languages share a
            // code.
            return Languages.SingleOrDefault(l => l.Code == code);
        }

        public virtual Language GetSavedLanguage()
        {
            return Get(_settings.CurrentLanguage);
        }

        public Language GetSystemLanguage()
        {
            _localizationService.ClearCacheData();
            string systemLanguageCode = _localizationService.CurrentUICulture.TwoLetterISOLanguageName;
            // Only the language part is compared, ignoring case. For example, a UI culture of
            // fr-CA gives fr, which matches a language whose CultureName is fr-FR. The first match
            // in list order wins.
            return Languages.FirstOrDefault(x =>
                systemLanguageCode.Equals(x.CultureName.Split('-')[0], StringComparison.OrdinalIgnoreCase));
        }

        public Language GetDefaultSystemLanguage()
        {
            return GetSystemLanguage() ?? DefaultLanguage;
        }

        public string GetLocationName(string key)
        {
            // An unknown key comes back unchanged, as every key does while the default language is
            // active, because its dictionary is empty.
            if (!_locations.TryGetValue(key, out string name)) return key;
            return name.Trim();
        }

        public void SaveLanguage(Language language)
        {
            if (language != null)
            {
                // Side storage receives the name and settings receive the code; a null language
                // clears the settings value and leaves side storage as it was.
                _sideStorage.Save("CurrentLanguage", language.Name);
            }

            _settings.CurrentLanguage = language?.Code;
        }

        public virtual void Activate(Language language)
        {
            if (language == null)
            {
                throw new ArgumentNullException(nameof(language));
            }

            // The language is looked up by code, so the instance stored and compared later is the
            // one from Languages, not the caller's.
            Language actualLanguage = Languages.SingleOrDefault(l => l.Code == language.Code);
            if (actualLanguage == null)
            {
                throw new ArgumentException("Language \"" + language.Code + "\" is not supported", nameof(language));
            }

            _resourcesService.ActivateDictionary(actualLanguage);

            System.Globalization.CultureInfo cultureInfo = _localizationService.GetCultureInfo(actualLanguage.CultureName);
            _localizationService.SetCurrentCulture(cultureInfo);
            // Location names are never loaded for the default language.
            _locations = actualLanguage == DefaultLanguage
                ? new Dictionary<string, string>()
                : LoadLocationLocalizations(actualLanguage);

            // These are set only after the steps above have succeeded, so a failing step leaves
            // CurrentLanguage and CurrentCulture at their old values.
            CurrentLanguage = actualLanguage;

            CurrentCulture = cultureInfo;
            
            // The name is written only when none is stored yet, so later activations never
            // overwrite it; only SaveLanguage does.
            if (string.IsNullOrEmpty(_sideStorage.Load<string>("CurrentLanguage")))
            {
                _sideStorage.Save("CurrentLanguage", actualLanguage.Name);
            }
        }

        public void ActivateSavedOrDefault()
        {
            if (TryActivate(GetSavedLanguage()))
            {
                return;
            }

            if (TryActivate(GetSystemLanguage()))
            {
                return;
            }

            // Unlike the two attempts above, this call lets any failure propagate.
            Activate(DefaultLanguage);
        }

        #endregion

        #region Private Methods

        private bool TryActivate(Language language)
        {
            // A null language counts as a failed attempt and is not logged.
            if (language == null)
            {
                return false;
            }

            try
            {
                Activate(language);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error($"Cannot activate \"{language.Name}\" language", ex);
                return false;
            }
        }

        private IDictionary<string, string> LoadLocationLocalizations(Language language)
        {
            try
            {
                return _resourcesService.GetLocationDictionary(language);
            }
            catch (Exception e)
            {
                // A load failure leaves an empty dictionary, so location keys are shown
                // untranslated.
                Log.Error($"Error loading location localizations for {language}", e);
                return new Dictionary<string, string>();
            }
        }

        #endregion

        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<LanguageService>();
    }
}
