using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// Switches the application between its themes by replacing the theme dictionary
    /// (Themes/&lt;Theme&gt;.xaml) among the application's merged resources.
    /// </summary>
    public class ThemeManager : IThemeManager
    {
        private ResourceDictionary _activeTheme;

        public IEnumerable<Theme> Themes => Enum.GetValues(typeof(Theme)).Cast<Theme>();

        public void Activate(Theme theme)
        {
            var resources = Application.Current.Resources.MergedDictionaries;
            var dictionary = new ResourceDictionary
            {
                Source = new Uri($"/BrabeZa.Client.Windows;component/Themes/{theme}.xaml", UriKind.Relative)
            };

            if (_activeTheme != null)
            {
                resources.Remove(_activeTheme);
            }
            resources.Add(dictionary);
            _activeTheme = dictionary;
        }
    }
}
