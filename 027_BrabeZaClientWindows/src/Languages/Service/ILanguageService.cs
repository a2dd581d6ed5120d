using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.Languages.Service
{
    /// <summary>
    /// The members of LanguageService, as its callers use them.
    /// </summary>
    public interface ILanguageService : ILocationLanguageService
    {
        IEnumerable<Language> Languages { get; }
        Language DefaultLanguage { get; }
        Language CurrentLanguage { get; }
        string OperatingSystemCultureName { get; }
        System.Globalization.CultureInfo CurrentCulture { get; }
        Language Get(string code);
        Language GetSavedLanguage();
        Language GetSystemLanguage();
        Language GetDefaultSystemLanguage();
        string GetLocationName(string key);
        void SaveLanguage(Language language);
        void Activate(Language language);
        void ActivateSavedOrDefault();
    }
}
