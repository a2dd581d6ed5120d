/*
 * Loads the compiled XAML resource dictionary for a language from the client assembly's Languages
 * folder and makes it the application's only merged dictionary.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Notification.App.PopupSupport;

public class LanguageResourceLoader : ILanguageResourceLoader
{
    public void LoadLanguageResource(string language)
    {
        object loadLanguageStringResource = XamlReader.Load(new System.Windows.Baml2006.Baml2006Reader(Application.GetResourceStream(new Uri($@"/BrabeZa.Client.Windows;component/Languages/{language}.xaml", UriKind.RelativeOrAbsolute)).Stream));
        if (loadLanguageStringResource != null)
        {
            var newResource = (ResourceDictionary)loadLanguageStringResource;
            // Clearing first drops every previously merged dictionary, not only an earlier
            // language, so resources come solely from the new one.
            Application.Current.Resources.MergedDictionaries.Clear();
            Application.Current.Resources.MergedDictionaries.Add(newResource);
        }
    }
}
