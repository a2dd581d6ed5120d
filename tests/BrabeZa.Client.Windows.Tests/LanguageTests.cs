/*
 * Tests LanguageService built through an AdvancedContainer with the client's registrations, using
 * fakes for settings, keyed side storage, localization and resources. One test checks that saving
 * a language writes both stores. The other checks that startup falls back to the system UI
 * language when the saved language's strings fail to load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services.Localization;
using Caliburn.Micro;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>
    /// The UI language (start and Options): LanguageService as the container builds it, with the
    /// registry side storage it imports by key.
    /// </summary>
    public class LanguageTests
    {
        private readonly Fake<ISettingsService> _settings = Fake<ISettingsService>.New();
        private readonly Fake<ITypedStorage> _sideStorage = Fake<ITypedStorage>.New();
        private readonly Fake<ILocalizationService> _localization = Fake<ILocalizationService>.New();
        private readonly Fake<ILocalizationResourcesService> _resources = Fake<ILocalizationResourcesService>.New();
        private readonly ILanguageService _languages;

        public LanguageTests()
        {
            _localization.Results["get_CurrentCulture"] = _ => CultureInfo.InvariantCulture;
            // This fi-FI UI culture is the system language the fallback test expects to land on.
            _localization.Results["get_CurrentUICulture"] = _ => CultureInfo.GetCultureInfo("fi-FI");
            // Returns the real culture for whatever name the service asks for.
            _localization.Results[nameof(ILocalizationService.GetCultureInfo)] = a => CultureInfo.GetCultureInfo((string)a[0]);
            // The service gets an empty location dictionary instead of the fake's default null.
            _resources.Results[nameof(ILocalizationResourcesService.GetLocationDictionary)] = _ => new Dictionary<string, string>();

            // As ContainerInitializer registers them.
            var container = new AdvancedContainer();
            container.RegisterInstance(typeof(ISettingsService), null, _settings.Object);
            // Registered under the key the service imports it by; any other key would not satisfy
            // that import.
            container.RegisterInstance(typeof(ITypedStorage), "PreferencesSideStorage", _sideStorage.Object);
            container.RegisterInstance(typeof(ILocalizationService), null, _localization.Object);
            container.RegisterInstance(typeof(ILocalizationResourcesService), null, _resources.Object);
            container.SyncSingleton<LanguageService, LanguageService>();
            // The handler resolves the singleton, so ILanguageService and LanguageService give the
            // same instance.
            container.Handler<ILanguageService>(c => c.GetInstance<LanguageService>());
            _languages = container.GetInstance<ILanguageService>();
        }

        [Fact]
        public void ChosenLanguageIsSavedToSettingsAndTheSideStorage()
        {
            _languages.SaveLanguage(Langs.German);

            // Settings keep the culture code "de", while the side storage gets the language name
            // "German" in a single Save.
            Assert.Equal("de", _settings["CurrentLanguage"]);
            Assert.Equal(new object[] { "CurrentLanguage", "German" }, Assert.Single(_sideStorage.CallsTo(nameof(ITypedStorage.Save))));
        }

        [Fact]
        public void StartFallsBackFromASavedLanguageWithoutStringsToTheSystemLanguage()
        {
            // The saved code "de" maps to German, whose dictionary load throws. The service is
            // expected to switch to Finnish from the fi-FI UI culture and save that choice exactly
            // once.
            _settings.Results["get_CurrentLanguage"] = _ => "de";
            _resources.Results[nameof(ILocalizationResourcesService.ActivateDictionary)] = a =>
                ((Language)a[0]).Name == "German" ? throw new System.IO.IOException("no Languages/German.xaml") : null;

            _languages.ActivateSavedOrDefault();

            Assert.Same(Langs.Finnish, _languages.CurrentLanguage);
            Assert.Equal("fi-FI", _languages.CurrentCulture.Name);
            Assert.Equal(new object[] { "CurrentLanguage", "Finnish" }, Assert.Single(_sideStorage.CallsTo(nameof(ITypedStorage.Save))));
        }
    }
}
