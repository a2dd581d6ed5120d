/*
 * Loads per-language resources compiled into the BrabeZa.Client.Windows assembly, with file names
 * built from language.Name. ActivateDictionary merges a language's XAML dictionary into the
 * application resources so bindings resolve through it. GetDictionary reads the same compiled XAML
 * as BAML and flattens it into a string map. GetLocationDictionary reads a separate .resx of
 * location names and treats a missing file as empty rather than as an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Resources;
using System.Xaml;
using Common.Logging;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.Languages.Service
{
    public class LocalizationResourcesService : ILocalizationResourcesService
    {
        /// <summary>
        /// Each call adds one more merged dictionary and removes none. WPF searches merged
        /// dictionaries from last to first, so the most recently activated language wins for any
        /// key it defines.
        /// </summary>
        public virtual void ActivateDictionary(Language language)
        {
            var languageDictionary = new ResourceDictionary();
            var uri = "pack://application:,,,/BrabeZa.Client.Windows;component/Languages/" + language.Name + ".xaml";

            languageDictionary.Source = new Uri(uri, UriKind.Absolute);

            Application.Current.Resources.MergedDictionaries.Add(languageDictionary);
        }

        public IDictionary<string, string> GetDictionary(Language language)
        {
            if (language == null) throw new ArgumentNullException(nameof(language));

            ResourceDictionary resxResources;
            try
            {
                // The resource is compiled BAML rather than raw XAML, so it is parsed with
                // LoadBaml instead of an XML reader.
                var streamResourceInfo = Application.GetResourceStream(new Uri(@"/BrabeZa.Client.Windows;component/Languages/" + language.Name + ".xaml", UriKind.RelativeOrAbsolute));

                if (!(LoadBaml(streamResourceInfo.Stream) is ResourceDictionary resourceDictionary))
                {
                    throw new Exception("The resource file doesn't contain ResourceDictionary");
                }

                resxResources = resourceDictionary;
            }
            catch (Exception exception)
            {
                throw new Exception(language.Name + " language file is not found or has incorrect format", exception);
            }

            // Every value is turned into text with ToString, so non-string resources appear as
            // their ToString output.
            return resxResources.Keys.Cast<string>().ToDictionary(x => x, x => resxResources[x].ToString());
        }

        public IDictionary<string, string> GetLocationDictionary(Language language)
        {
            if (language == null) throw new ArgumentNullException(nameof(language));

            StreamResourceInfo streamResourceInfo;
            try
            {
                streamResourceInfo = Application.GetResourceStream(new Uri(@"/BrabeZa.Client.Windows;component/Languages/Locations/" + language.Name + ".resx", UriKind.RelativeOrAbsolute));
            }
            catch (IOException)
            {
                Log.Warn("Locations localization file is not found for " + language.Name);
                return new Dictionary<string, string>();
            }

            try
            {
                using (var resourceReader = new ResXResourceReader(streamResourceInfo.Stream))
                {
                    // Entries whose key or value is not a string are dropped.
                    return resourceReader.Cast<DictionaryEntry>()
                        .Where(x => x.Key is string && x.Value is string)
                        .ToDictionary(x => (string)x.Key, x => (string)x.Value);
                }
            }
            catch (Exception exception)
            {
                throw new Exception(language.Name + " locations file has incorrect format", exception);
            }
        }

        /// <summary>
        /// Copies every node from the BAML reader into an object writer; Result is the object built
        /// for the root element.
        /// </summary>
        private object LoadBaml(Stream stream)
        {
            using (var reader = new Baml2006Reader(stream))
            {
                using (var writer = new XamlObjectWriter(reader.SchemaContext))
                {
                    while (reader.Read())
                    {
                        writer.WriteNode(reader);
                    }

                    return writer.Result;
                }
            }
        }
        private static readonly ILog Log = LogManager.GetLogger<LocalizationResourcesService>();
    }
}
