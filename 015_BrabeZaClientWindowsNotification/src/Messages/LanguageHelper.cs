using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Common.Logging;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    /// <summary>
    /// Reads a text of the given language from the client's language resources (loaded once per
    /// language). A missing key, or a language whose resources can't be loaded, gives the key itself.
    /// </summary>
    public static class LanguageHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LanguageHelper));

        private static readonly ConcurrentDictionary<string, IDictionary<string, string>> Dictionaries =
            new ConcurrentDictionary<string, IDictionary<string, string>>();

        public static string ReadKey(string key, string language)
        {
            var dictionary = Dictionaries.GetOrAdd(language ?? string.Empty, LoadDictionary);
            return dictionary.TryGetValue(key, out var text) ? text : key;
        }

        private static IDictionary<string, string> LoadDictionary(string language)
        {
            try
            {
                // The resources are found by the language's name alone.
                return new LocalizationResourcesService().GetDictionary(new Language(language, language, language, language, language, null));
            }
            catch (Exception e)
            {
                Log.Warn($"Texts of language '{language}' could not be loaded, keys are shown", e);
                return new Dictionary<string, string>();
            }
        }
    }
}
